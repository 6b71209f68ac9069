/*
 * Supplies the current time that the weather helpers compare hour records against.
 */
namespace MyWeather.Services;

public interface IDateTimeProvider
{
    DateTime Now { get; }
}
