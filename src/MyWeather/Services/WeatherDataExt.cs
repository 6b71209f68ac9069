/*
 * Turns raw weather records into display strings, icon paths and filtered hour lists for the
 * views. The hour-list helpers build on one another: the sunrise- and sunset-tagged hours split a
 * day into spans, and those spans drive the choice of day and night icon. Every time-relative
 * helper reads the clock through IDateTimeProvider, so "today" and "current hour" come from one
 * source. Temperatures are held in Fahrenheit and converted to rounded Celsius on request. Most
 * displays return null or a fallback when a value is missing.
 */
namespace MyWeather.Services;

public static class WeatherDataExt
{
    private const char Degree = '˚';

    public static bool IsSpecialTime(this HourlyWeatherData weatherData)
    {
        return weatherData.IsSunrise() || weatherData.IsSunset();
    }

    public static string? GetSpecialTimeDisplay(this HourlyWeatherData weatherData)
    {
        if (weatherData.IsSunrise()) return "Sunrise";
        if (weatherData.IsSunset()) return "Sunset";
        return null;
    }

    /// <summary>
    /// Returns the marker name for hours already past, and null otherwise.
    /// </summary>
    public static string? GetHourItemColorStyle(this HourlyWeatherData hourlyWeatherData, IDateTimeProvider provider)
    {
        if (hourlyWeatherData.IsPastTime(provider))
            return "past-hour-item";
        return null;
    }

    // hour items
    public static bool IsPastTime(this HourlyWeatherData hourlyWeatherData, IDateTimeProvider provider)
    {
        // The comparison is strict: an hour stamped 14:00 counts as past at 14:30 but not at
        // exactly 14:00.
        return hourlyWeatherData.Datetime < provider.Now;
    }

    public static string GetTimeDisplay(this WeatherDataBase weatherData)
    {
        return weatherData.Datetime.ToString("HH:mm");
    }

    public static bool HasPrecipitationChance(this WeatherDataBase weatherData)
    {
        // A null probability compares false, so missing data means no chance is shown.
        return weatherData.PrecipitationProb > 0;
    }

    /// <summary>
    /// Builds a window that starts after the current hour. For today it takes today's hours later
    /// than now, then tomorrow's hours up to and including the current hour. At 14:20 that gives
    /// 15:00–23:00 plus 00:00–14:00, which is 24 entries for full hourly lists. TakeWhile stops at
    /// the first of tomorrow's hours past now, so that list must be in time order. Any other day
    /// returns its hours unchanged and ignores tomorrow.
    /// </summary>
    public static IEnumerable<HourlyWeatherData> GetNext24HoursWeatherData(
        this DayWeatherData weatherData,
        IDateTimeProvider provider,
        DayWeatherData tomorrow)
    {
        // today and current hours
        var now = provider.Now;
        // Today is recognised by day of month only, compared with the provider's clock.
        if (weatherData.Datetime.Day == now.Day)
            return weatherData.Hours.Where(i => i.Datetime.Hour > now.Hour)
                .ToArray()
                .Concat(tomorrow.Hours
                    .TakeWhile(i => i.Datetime.Hour <= now.Hour));

        return weatherData.Hours;
    }

    /// <summary>
    /// For today, keeps the hours after the current one and appends MidnightToMorningData when it
    /// is set. For any other day it returns all of Hours.
    /// </summary>
    public static IEnumerable<HourlyWeatherData> GetDayHourlyWeatherData(this DayWeatherData weatherData,
        IDateTimeProvider provider)
    {
        // today and current hours
        var now = provider.Now;
        if (weatherData.Datetime.Day == now.Day)
        {
            var hourly = weatherData.Hours.Where(i => i.Datetime.Hour > now.Hour).ToArray();
            if (weatherData.MidnightToMorningData is not null)
            {
                hourly = hourly.Concat(weatherData.MidnightToMorningData).ToArray();
            }

            return hourly;
        }

        return weatherData.Hours;
    }

    /// <summary>
    /// Averages the hourly probabilities from GetDayHourlyWeatherData and falls back to the day's
    /// own value when no hours remain. Average over double? skips nulls and gives null if every
    /// value is null. Example: 20, 35 and 60 average to 38.33, which displays as 38%.
    /// </summary>
    public static string? GetPrecipitationChance(this DayWeatherData weatherData, IDateTimeProvider provider)
    {
        var hourlyData = weatherData.GetDayHourlyWeatherData(provider).ToArray();
        if (hourlyData.Any())
            return GetPrecipitationDisplay(hourlyData.Average(i => i.PrecipitationProb));
        return GetPrecipitationDisplay(weatherData.PrecipitationProb);
    }

    public static string? GetPrecipitationChance(this WeatherDataBase weatherData)
    {
        return GetPrecipitationDisplay(weatherData.PrecipitationProb);
    }

    public static string? GetPrecipitationDisplay(double? precipitationProb)
    {
        // Floors rather than rounds, so 37.8 shows as 37%.
        if (precipitationProb.HasValue) return $"{Math.Floor(precipitationProb.Value)}%";
        return null;
    }

    public static string GetDayDisplay(this DayWeatherData weatherData, IDateTimeProvider provider)
    {
        var date = weatherData.Datetime;
        // Any date whose day of month differs from now shows its weekday name, such as Monday.
        if (date.Day == provider.Now.Day) return "Today";

        return date.DayOfWeek.ToString();
    }

    /// <summary>
    /// Picks the first hour whose hour of day equals now's hour. First throws when Hours has no
    /// such entry.
    /// </summary>
    public static HourlyWeatherData GetCurrentWeatherData(this DayWeatherData weatherData, IDateTimeProvider provider)
    {
        return weatherData.Hours.First(i => i.Datetime.Hour == provider.Now.Hour);
    }

    public static string GetIcon(this WeatherDataBase weatherData)
    {
        // A missing icon name falls back to the small cloudy image.
        return weatherData.Icon != null ? $"images/weather/{weatherData.Icon}.svg" : "images/weather/cloudy.svg";
    }

    public static string GetCurrentConditionIcon(this DayWeatherData weatherData, IDateTimeProvider provider)
    {
        var data = weatherData.GetCurrentWeatherData(provider);
        return data.Icon != null ? $"images/weather/large/{data.Icon}.svg" : "images/weather/large/cloudy.svg";
    }

    public static string GetDayIcon(this DayWeatherData weatherData)
    {
        return GetMostPossibleIcon(weatherData.GetMorningToSunset());
    }

    public static string GetNightIcon(this DayWeatherData weatherData)
    {
        return GetMostPossibleIcon(weatherData.GetSunsetToMorning());
    }

    // hours
    public static bool IsSunrise(this HourlyWeatherData weatherData)
    {
        return weatherData.SpecialTime == SpecialTime.Sunrise;
    }

    public static bool IsSunset(this HourlyWeatherData weatherData)
    {
        return weatherData.SpecialTime == SpecialTime.Sunset;
    }

    public static IReadOnlyList<HourlyWeatherData> GetMidnightToMorning(this DayWeatherData weatherData)
    {
        // Takes the hours before the first sunrise-tagged entry, or the whole list when no hour
        // carries that tag.
        return weatherData.Hours.TakeWhile(i => !i.IsSunrise()).ToArray();
    }

    public static IReadOnlyList<HourlyWeatherData> GetMorningToSunset(this DayWeatherData weatherData)
    {
        // Starts at the sunrise-tagged hour, inclusive, and stops before the sunset-tagged hour.
        // It is empty when no hour is tagged sunrise.
        return weatherData.Hours.SkipWhile(i => !i.IsSunrise()).TakeWhile(i => !i.IsSunset()).ToArray();
    }

    /// <summary>
    /// Unlike the other spans, this one compares timestamps with Sunset instead of reading tags. It
    /// then adds MidnightToMorningData after the evening hours, so the list runs on into the next
    /// morning when that data is set.
    /// </summary>
    public static IReadOnlyList<HourlyWeatherData> GetSunsetToMorning(this DayWeatherData weatherData)
    {
        var list = new List<HourlyWeatherData>();
        var sunset = weatherData.Sunset;
        list.AddRange(weatherData.Hours.Where(i => i.Datetime >= sunset));
        if (weatherData.MidnightToMorningData is not null)
        {
            list.AddRange(weatherData.MidnightToMorningData);
        }

        return list;
    }

    /// <summary>
    /// Counts hours per icon, most frequent first. OrderByDescending is stable, so ties keep the
    /// order in which each icon first appeared. A rain or shower icon seen in more than 3 hours
    /// wins even over a more common icon: with 6 clear hours and 4 rain hours, rain is chosen.
    /// First throws on an empty span, such as GetMorningToSunset gives when no hour is tagged
    /// sunrise.
    /// </summary>
    private static string GetMostPossibleIcon(IEnumerable<HourlyWeatherData> hours)
    {
        var grouped = hours.GroupBy(i => i.Icon).Select(i => new { Icon = i.Key, Count = i.Count() })
            .OrderByDescending(i => i.Count).ToArray();
        var raining = grouped.FirstOrDefault(i => IsRaining(i.Icon) && i.Count > 3);
        if (raining is not null) return $"images/weather/{raining.Icon}.svg";
        var mostUsed = grouped.Select(i => i.Icon).First();
        return $"images/weather/{mostUsed}.svg";
    }

    private static bool IsRaining(string? icon)
    {
        if (icon is null) return false;
        // String.Contains here is ordinal and case-sensitive, and any icon name containing either
        // word counts.
        return icon.Contains("shower") || icon.Contains("rain");
    }

    public static string GetUvIndexIcon(this DayWeatherData weatherData)
    {
        // The numeric index is written into the file name, so 6 gives uv-index-6.svg.
        if (weatherData.UvIndex.HasValue) return $"uv-index-{weatherData.UvIndex}.svg";
        return "uv-index.svg";
    }

    public static string GetUvIndexDisplay(this DayWeatherData weatherData)
    {
        // Below 3 is Low, above 8 is Very High, and anything from 3 to 8 is High; 8.5 therefore
        // shows Very High.
        return weatherData.UvIndex switch
        {
            < 3 => "Low",
            > 8 => "Very High",
            _ => "High"
        };
    }

    public static string GetMoonPhaseIcon(this DayWeatherData weatherData)
    {
        // Exact matches pick the four principal phases; every value between them picks the span it
        // falls in. A value above 0.75, or a missing phase, falls to waning crescent.
        return weatherData.MoonPhase switch
        {
            // New moon
            0 => "moon-new.svg",
            > 0 and < 0.25 => "moon-waxing-crescent.svg",
            0.25 => "moon-first-quarter.svg",
            > 0.25 and < 0.5 => "moon-waxing-gibbous.svg",
            0.5 => "moon-full.svg",
            > 0.5 and < 0.75 => "moon-waning-gibbous.svg",
            0.75 => "moon-last-quarter.svg",
            _ => "moon-waning-crescent.svg"
        };
    }

    public static string GetMoonPhaseDisplay(this DayWeatherData weatherData)
    {
        // Uses the same thresholds as GetMoonPhaseIcon, which keeps the label and icon paired;
        // change both together.
        return weatherData.MoonPhase switch
        {
            // New moon
            0 => "New Moon",
            > 0 and < 0.25 => "Waxing Crescent",
            0.25 => "First Quarter",
            > 0.25 and < 0.5 => "Waxing Gibbous",
            0.5 => "Full Moon",
            > 0.5 and < 0.75 => "Waning Gibbous",
            0.75 => "Last Quarter",
            _ => "Waning Crescent"
        };
    }

    public static string GetCurrentTempDisplay(this DayWeatherData weatherData, bool useFahrenheit,
        IDateTimeProvider provider)
    {
        // A missing current temperature formats as an empty number, leaving only the degree sign.
        var temp = GetTemperature(GetCurrentWeatherData(weatherData, provider).Temperature, useFahrenheit);
        return $"{temp:N0}{Degree}";
    }

    public static string? GetTempDisplay(this WeatherDataBase weatherData, bool useFahrenheit)
    {
        var temp = GetTemperature(weatherData.Temperature, useFahrenheit);
        // Returning null here avoids a bare degree sign.
        if (!temp.HasValue) return null;
        return $"{temp:N0}{Degree}";
    }

    public static string? GetMaxTempDisplay(this DayWeatherData weatherData, bool useFahrenheit)
    {
        var temp = GetTemperature(weatherData.MaxTemperature, useFahrenheit);
        if (!temp.HasValue) return null;
        return $"{temp:N0}{Degree}";
    }

    public static string? GetMinTempDisplay(this DayWeatherData weatherData, bool useFahrenheit)
    {
        var temp = GetTemperature(weatherData.MinTemperature, useFahrenheit);
        if (!temp.HasValue) return null;
        return $"{temp:N0}{Degree}";
    }

    public static string? GetMinMaxTempDisplay(this DayWeatherData weatherData, bool useFahrenheit)
    {
        // GetMinMaxTemperature already yields whole numbers, so no N0 format is needed. Max comes
        // first, as in "72˚ 55˚".
        weatherData.GetMinMaxTemperature(useFahrenheit, out var max, out var min);
        return $"{max}{Degree} {min}{Degree}";
    }

    public static string? GetFeelsLike(this DayWeatherData weatherData, bool useFahrenheit)
    {
        weatherData.GetMinMaxTemperature(useFahrenheit, out var max, out var min);
        // FeelsLike skips the flooring that max and min get, so in Fahrenheit N0 rounds it
        // instead: 71.6 shows as 72.
        var feelsLike = GetTemperature(weatherData.FeelsLike, useFahrenheit);
        return $"{max:N0}{Degree}/{min:N0}{Degree} Feels like {feelsLike:N0}{Degree}";
    }

    private static double? GetTemperature(double? temperature, bool useFahrenheit)
    {
        // Fahrenheit is the stored unit, so only a Celsius request converts, and null passes
        // through unchanged.
        if (!useFahrenheit && temperature.HasValue) return ToCelsius(temperature.Value);
        return temperature;
    }

    private static double ToCelsius(double fahrenheit)
    {
        // Math.Round rounds halves to even by default, and it makes every Celsius result a whole
        // number: 71°F gives 21.67, which becomes 22.
        return Math.Round((fahrenheit - 32) * 5 / 9);
    }

    /// <summary>
    /// Floors each Fahrenheit bound before converting. So 71.6°F becomes 71 and then 22°C, and in
    /// Fahrenheit mode 71.6 shows as 71.
    /// </summary>
    private static void GetMinMaxTemperature(this DayWeatherData weatherData, bool useFahrenheit,
        out double? tempMax, out double? tempMin)
    {
        tempMax = weatherData.MaxTemperature.HasValue ? Math.Floor(weatherData.MaxTemperature.Value) : null;
        tempMin = weatherData.MinTemperature.HasValue ? Math.Floor(weatherData.MinTemperature.Value) : null;
        tempMax = GetTemperature(tempMax, useFahrenheit);
        tempMin = GetTemperature(tempMin, useFahrenheit);
    }
}
