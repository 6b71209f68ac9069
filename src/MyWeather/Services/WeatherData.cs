/*
 * Top-level weather result for one location, with its list of days.
 */
using System.Diagnostics;

namespace MyWeather.Services;

[DebuggerDisplay("{" + nameof(Description) + "}")]
public sealed class WeatherData
{
    public double? Latitude { get; set; }
    public double? Longitude { get; set; }
    public string? ResolvedAddress { get; set; }
    public string? Address { get; set; }
    public string? Timezone { get; set; }
    /// <summary>
    /// Defaults to an empty array rather than null.
    /// </summary>
    public IReadOnlyList<DayWeatherData> Days { get; set; } = Array.Empty<DayWeatherData>();
    public string? Description { get; set; }
}
