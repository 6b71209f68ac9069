/*
 * Fields shared by daily and hourly timeline records, named exactly as in the JSON so
 * System.Text.Json binds them by name. Every measurement is nullable, so a field missing from the
 * response stays null instead of becoming zero. datetime is read through DateTimeJsonConverter.
 * For hourly records, the service later replaces the date part of datetime with the owning day's
 * date and keeps only its clock time.
 */
using System;
using System.Diagnostics;

using MyWeather.Utils.Json;

using System.Text.Json.Serialization;

namespace MyWeather.Services;

[DebuggerDisplay("{icon}")]
public class VisualCrossingWeatherDataBase
{
    [JsonConverter(typeof(DateTimeJsonConverter))] 
    public DateTime datetime { get; set; }

    public int? datetimeEpoch { get; set; }
    public double? temp { get; set; }
    public double? feelslike { get; set; }
    public double? dew { get; set; }
    public double? humidity { get; set; }
    public double? precip { get; set; }
    public double? precipprob { get; set; }
    public string[]? preciptype { get; set; }
    public double? snow { get; set; }
    public double? snowdepth { get; set; }
    public double? windgust { get; set; }
    public double? windspeed { get; set; }
    public double? winddir { get; set; }
    public double? pressure { get; set; }
    public double? cloudcover { get; set; }
    public double? visibility { get; set; }
    public double? solarradiation { get; set; }
    public double? solarenergy { get; set; }
    public double? uvindex { get; set; }
    public double? severerisk { get; set; }
    public string? conditions { get; set; }
    public string? description { get; set; }
    public string? icon { get; set; }
    public string[]? stations { get; set; }
    public string? source { get; set; }
}
