/*
 * Holds the readings that weather records share: a timestamp plus optional measurements and text.
 * Every measurement is nullable, so a missing value stays null, and the display helpers then print
 * null or a fallback. The debugger shows Icon.
 */
using System.Diagnostics;

namespace MyWeather.Services;

[DebuggerDisplay("{" + nameof(Icon) + "}")]
public class WeatherDataBase
{
    public DateTime Datetime { get; set; }
    public double? Temperature { get; set; }
    public double? FeelsLike { get; set; }
    public double? Dew { get; set; }
    public double? Humidity { get; set; }
    public double? Precipitation { get; set; }
    public double? PrecipitationProb { get; set; }
    public double? Visibility { get; set; }
    public double? SevereRisk { get; set; }
    public string? Conditions { get; set; }
    public string? Description { get; set; }
    public string? Icon { get; set; }
    public double? UvIndex { get; set; }
    public double? WindSpeed { get; set; }
    public double? WindDir { get; set; }
    public double? Pressure { get; set; }
    public double? MoonPhase { get; set; }
}
