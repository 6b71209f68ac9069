/*
 * Supplies the current local clock time through IDateTimeProvider.
 */
using System;

namespace MyWeather.Services;

public sealed class DateTimeProvider : IDateTimeProvider
{
    public DateTime Now => DateTime.Now;
}
