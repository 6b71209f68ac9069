/*
 * Tags an hour record as sunrise, sunset or neither; None is the default value.
 */
namespace MyWeather.Services;

public enum SpecialTime
{
    None,
    Sunrise,
    Sunset
}
