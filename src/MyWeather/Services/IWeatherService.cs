/*
 * Fetches weather for a location string; the result may be null.
 */
namespace MyWeather.Services;

public interface IWeatherService
{
    Task<WeatherData?> GetWeatherDataAsync(string location);
}
