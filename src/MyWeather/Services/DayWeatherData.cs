/*
 * Holds one converted forecast day. It has the temperature range, sunrise and sunset placed on
 * that day's date, and hourly entries with sunrise and sunset markers inserted. It can also hold
 * the next day's early hours.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace MyWeather.Services;

[DebuggerDisplay("{Description}, {Datetime}")]
public sealed class DayWeatherData : WeatherDataBase
{
    public double? MaxTemperature { get; set; }

    public double? MinTemperature { get; set; }

    public DateTime Sunrise { get; set; }

    public DateTime Sunset { get; set; }

    public IReadOnlyList<HourlyWeatherData>? MidnightToMorningData { get; set; }

    public IReadOnlyList<HourlyWeatherData> Hours { get; set; } = Array.Empty<HourlyWeatherData>();
}
