/*
 * One hourly record of the timeline JSON; all its fields come from the shared base.
 */
using System.Diagnostics;

namespace MyWeather.Services;

[DebuggerDisplay("{icon}, {datetime}")]
public sealed class VisualCrossingHourlyWeatherData : VisualCrossingWeatherDataBase
{
}
