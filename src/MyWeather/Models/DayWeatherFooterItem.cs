/*
 * Builds the eight tiles of a day's footer in a fixed order: sunrise, sunset, UV index, humidity,
 * wind, high, low and moon. The items are yielded lazily, so each enumeration builds them again
 * from the current DayWeatherData. Labels and icons come from the WeatherDataExt helpers. The unit
 * flag picks both the thermometer icon and the temperature conversion.
 */
using System;
using System.Collections.Generic;
using MyWeather.Services;

namespace MyWeather.Models;

public sealed class DayWeatherFooterItem
{
    public string? Id { get; set; }
    public string? Icon { get; set; }
    public string? Value { get; set; }
}
public static class DayWeatherDataExt
{
    public static IEnumerable<DayWeatherFooterItem> ToFooterItems(this DayWeatherData data,bool useFahrenheit)
    {
        yield return new DayWeatherFooterItem
        {
            Id = "Sunrise",
            Icon = "sunrise.svg",
            Value = data.Sunrise.ToString("HH:mm")
        };
        yield return new DayWeatherFooterItem
        {
            Id = "Sunset",
            Icon = "sunset.svg",
            Value = data.Sunset.ToString("HH:mm")
        };
        yield return new DayWeatherFooterItem
        {
            Id = "UV Index",
            Icon = data.GetUvIndexIcon(),
            Value = data.GetUvIndexDisplay()
        };
        // A missing humidity interpolates as empty text, which leaves only " %" as the value.
        yield return new DayWeatherFooterItem
        {
            Id = "Humidity",
            Icon = "humidity.svg",
            Value = $"{data.Humidity} %"
        };
        yield return new DayWeatherFooterItem
        {
            Id = "Wind",
            Icon = "wind-static.svg",
            Value = $"{data.WindSpeed} mph"
        };
        // The High and Low values are null when the day has no temperature for that bound.
        yield return new DayWeatherFooterItem
        {
            Id = "High",
            Icon = useFahrenheit ?"thermometer-fahrenheit.svg" : "thermometer-celsius.svg",
            Value = data.GetMaxTempDisplay(useFahrenheit)
        };
        yield return new DayWeatherFooterItem
        {
            Id = "Low",
            Icon = useFahrenheit ?"thermometer-glass-fahrenheit.svg" : "thermometer-glass-celsius.svg",
            Value = data.GetMinTempDisplay(useFahrenheit)
        };
        yield return new DayWeatherFooterItem
        {
            Id = "Moon",
            Icon = data.GetMoonPhaseIcon(),
            Value = data.GetMoonPhaseDisplay()
        };
    }
}
