/*
 * Holds the temperature unit choice; Default is one shared instance, Celsius unless changed.
 */
namespace MyWeather.Models;

public sealed class WeatherOptions
{
    public static readonly WeatherOptions Default = new();

    public bool UseFahrenheit { get; set; }
}
