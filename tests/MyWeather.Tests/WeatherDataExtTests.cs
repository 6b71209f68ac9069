/*
 * Checks the DayWeatherData helpers the page relies on: the rolling 24-hour window, day and night
 * icons, the chance of precipitation, temperatures in either unit and the footer items. Hours
 * builds 24 hourly entries from midnight of a date with one shared icon. A FixedClock chooses the
 * moment each helper treats as now.
 */
using MyWeather.Models;
using MyWeather.Services;

namespace MyWeather.Tests;

public class WeatherDataExtTests
{
    private static readonly DateTime Day = new(2026, 12, 13);

    internal static HourlyWeatherData[] Hours(DateTime date, string icon = "cloudy") =>
        Enumerable.Range(0, 24).Select(h => new HourlyWeatherData { Datetime = date.AddHours(h), Icon = icon }).ToArray();

    [Fact]
    public void Next_24_hours_run_past_midnight_into_tomorrow()
    {
        var today = new DayWeatherData { Datetime = Day, Hours = Hours(Day) };
        var tomorrow = new DayWeatherData { Datetime = Day.AddDays(1), Hours = Hours(Day.AddDays(1)) };

        // At 22:30 the window starts at the next whole hour, 23:00, so one hour comes from today
        // and 23 from tomorrow, ending at 22:00.
        var next = today.GetNext24HoursWeatherData(new FixedClock(Day.AddHours(22.5)), tomorrow).ToArray();

        Assert.Equal(24, next.Length);
        Assert.Equal(Day.AddHours(23), next[0].Datetime);
        Assert.Equal(Day.AddDays(1).AddHours(22), next[^1].Datetime);
    }

    [Fact]
    public void Day_and_night_icons_take_the_most_common_icon_unless_rain_lasts_over_three_hours()
    {
        var sunrise = new HourlyWeatherData { Datetime = Day.AddHours(7), SpecialTime = SpecialTime.Sunrise, Icon = "sunrise" };
        var sunset = new HourlyWeatherData { Datetime = Day.AddHours(17), SpecialTime = SpecialTime.Sunset, Icon = "sunset" };
        var hours = Hours(Day, "partly-cloudy-day");
        // Hours 8 to 11 are four rain hours, more than three, so rain wins the day icon even
        // though partly-cloudy-day is more common. Resetting hour 8 leaves three rain hours, and
        // the most common icon returns. At night the six clear-night hours outweigh the three
        // showers-night hours of the next morning.
        foreach (var hour in hours[8..12]) hour.Icon = "rain";
        foreach (var hour in hours[18..]) hour.Icon = "clear-night";
        var day = new DayWeatherData
        {
            Sunset = sunset.Datetime,
            Hours = [.. hours[..8], sunrise, .. hours[8..18], sunset, .. hours[18..]],
            MidnightToMorningData = Hours(Day.AddDays(1), "showers-night")[..3]
        };

        Assert.Equal("images/weather/rain.svg", day.GetDayIcon());
        Assert.Equal("images/weather/clear-night.svg", day.GetNightIcon());

        hours[8].Icon = "partly-cloudy-day";
        Assert.Equal("images/weather/partly-cloudy-day.svg", day.GetDayIcon());
    }

    [Fact]
    public void Precipitation_chance_averages_the_hours_left_else_takes_the_days()
    {
        var hours = Hours(Day);
        hours[21].PrecipitationProb = 10;
        hours[22].PrecipitationProb = 20;
        hours[23].PrecipitationProb = 59.9;
        // At 20:00 the hours left are 21 to 23, and (10 + 20 + 59.9) / 3 = 29.97 shows as 29%, so
        // the value is cut, not rounded. At 23:30 no hours are left and the day's 45.7 gives 45%,
        // until next-morning data of 70 is there to average.
        var day = new DayWeatherData { Datetime = Day, Hours = hours, PrecipitationProb = 45.7 };

        Assert.Equal("29%", day.GetPrecipitationChance(new FixedClock(Day.AddHours(20))));
        Assert.Equal("45%", day.GetPrecipitationChance(new FixedClock(Day.AddHours(23.5))));
        day.MidnightToMorningData = [new HourlyWeatherData { PrecipitationProb = 70 }];
        Assert.Equal("70%", day.GetPrecipitationChance(new FixedClock(Day.AddHours(23.5))));
    }

    [Fact]
    public void Temperatures_show_in_celsius_or_fahrenheit()
    {
        var hours = Hours(Day);
        hours[9].Temperature = 68;
        var day = new DayWeatherData
        {
            Datetime = Day, Hours = hours, MaxTemperature = 86.9, MinTemperature = 50, Temperature = 70, FeelsLike = 41
        };
        var clock = new FixedClock(Day.AddHours(9.5));

        // Hour 9 holds the current reading at 09:30. 86.9°F is 30.5°C, and the two values cut to
        // 30 and 86. An hour without a temperature displays null.
        Assert.Equal("20˚", day.GetCurrentTempDisplay(false, clock));
        Assert.Equal("68˚", day.GetCurrentTempDisplay(true, clock));
        Assert.Equal("30˚ 10˚", day.GetMinMaxTempDisplay(false));
        Assert.Equal("86˚ 50˚", day.GetMinMaxTempDisplay(true));
        Assert.Equal("30˚/10˚ Feels like 5˚", day.GetFeelsLike(false));
        Assert.Equal("86˚/50˚ Feels like 41˚", day.GetFeelsLike(true));
        Assert.Null(new HourlyWeatherData().GetTempDisplay(false));
    }

    [Fact]
    public void Footer_lists_todays_details_in_order()
    {
        var day = new DayWeatherData
        {
            Sunrise = Day.AddHours(7.25), Sunset = Day.AddHours(17.5), UvIndex = 5, Humidity = 80, WindSpeed = 12,
            MaxTemperature = 68, MinTemperature = 50, MoonPhase = 0.25
        };

        // Wind stays in mph even with Celsius chosen; only High and Low convert, and the unit flag
        // also picks the High icon.
        var items = day.ToFooterItems(false).Select(i => $"{i.Id}|{i.Icon}|{i.Value}");

        Assert.Equal(new[]
        {
            "Sunrise|sunrise.svg|07:15", "Sunset|sunset.svg|17:30", "UV Index|uv-index-5.svg|High", "Humidity|humidity.svg|80 %",
            "Wind|wind-static.svg|12 mph", "High|thermometer-celsius.svg|20˚", "Low|thermometer-glass-celsius.svg|10˚",
            "Moon|moon-first-quarter.svg|First Quarter"
        }, items);
        Assert.Equal("thermometer-fahrenheit.svg", day.ToFooterItems(true).ElementAt(5).Icon);
    }
}
