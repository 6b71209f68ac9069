/*
 * Mirrors one day of the Visual Crossing timeline JSON. The lowercase property names match the
 * response fields exactly, so System.Text.Json binds them by name. sunrise and sunset arrive as
 * time-of-day strings that the service parses onto the day's date, and hours holds that day's
 * hourly records.
 */
using System;
using System.Diagnostics;

namespace MyWeather.Services;

[DebuggerDisplay("{description}, {datetime}")]
public sealed class VisualCrossingDayWeatherData : VisualCrossingWeatherDataBase
{
    public double? tempmax { get; set; }
    public double? tempmin { get; set; }
    public double? feelslikemax { get; set; }
    public double? feelslikemin { get; set; }
    public double? precipcover { get; set; }
    public string? sunrise { get; set; }
    public int? sunriseEpoch { get; set; }
    public string? sunset { get; set; }
    public int? sunsetEpoch { get; set; }
    public double? moonphase { get; set; }
    public VisualCrossingHourlyWeatherData[] hours { get; set; } = Array.Empty<VisualCrossingHourlyWeatherData>();
}
