/*
 * Root of the timeline JSON response. It holds the location as requested and as resolved, its
 * coordinates and time zone, and the forecast days, which stay empty when absent.
 */
using System;
using System.Diagnostics;

namespace MyWeather.Services;

[DebuggerDisplay("{description}")]
public sealed class VisualCrossingWeatherData
{
    public double? latitude { get; set; }
    public double? longitude { get; set; }
    public string? resolvedAddress { get; set; }
    public string? address { get; set; }
    public string? timezone { get; set; }
    public string? description { get; set; }
    public VisualCrossingDayWeatherData[] days { get; set; } = Array.Empty<VisualCrossingDayWeatherData>();
}
