/*
 * Pairs a weather result with a DateTime, both set by the caller.
 */
using MyWeather.Services;

namespace MyWeather.Models;

public sealed class WeatherDataCache
{
    public WeatherData? WeatherData { get; set; }
    public DateTime DateTime { get; set; }
}
