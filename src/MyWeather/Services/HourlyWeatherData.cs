/*
 * One hourly forecast entry; the weather converter sets SpecialTime only on its sunrise and sunset
 * entries.
 */
using System.Diagnostics;

namespace MyWeather.Services;

[DebuggerDisplay("{Icon}, {Datetime}")]
public class HourlyWeatherData : WeatherDataBase
{
    public SpecialTime? SpecialTime { get; set; }
}
