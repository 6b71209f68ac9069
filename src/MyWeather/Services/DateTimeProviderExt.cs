/*
 * Counts only hours 21 through 23 of the provider's local time as night, so early morning hours
 * return false.
 */
namespace MyWeather.Services;

public static class DateTimeProviderExt
{
    public static bool IsNight(this IDateTimeProvider provider)
    {
        return provider.Now.Hour > 20;
    }
}
