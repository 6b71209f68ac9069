using MyWeather.Services;

namespace MyWeather.Tests;

/// <summary>
/// A clock that the test sets.
/// </summary>
public sealed class FixedClock(DateTime now) : IDateTimeProvider
{
    public DateTime Now { get; set; } = now;
}
