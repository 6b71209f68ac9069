using MyWeather.Services;

namespace MyWeather.Tests;

/// <summary>
/// A clock fixed at the time the test gives.
/// </summary>
public sealed class FixedClock(DateTime now) : IDateTimeProvider
{
    public DateTime Now => now;
}
