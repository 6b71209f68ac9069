/*
 * Renders one day's collapsible section with bUnit and checks that its button names the weekday
 * and that the hourly rows appear only after a click and disappear after a second one.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MyWeather.Services;
using MyWeather.Shared;

namespace MyWeather.Tests;

public class DayWeatherSectionTests : BunitContext
{
    [Fact]
    public void A_click_opens_the_days_hours_and_a_second_closes_them()
    {
        var day = new DateTime(2026, 12, 14);
        Services.AddSingleton<IDateTimeProvider>(new FixedClock(day.AddHours(-12)));
        var sunrise = new HourlyWeatherData { Datetime = day, SpecialTime = SpecialTime.Sunrise };
        var section = Render<DayWeatherSection>(p => p.Add(s => s.DayWeatherData,
            new DayWeatherData { Datetime = day, Hours = [sunrise, .. WeatherDataExtTests.Hours(day)] }));

        Assert.Contains("Monday", section.Find("button").TextContent);
        Assert.Empty(section.FindAll(".hourly-items"));

        section.Find("button").Click();
        // The 25 rows are the sunrise marker plus the day's 24 hours.
        Assert.Equal(25, section.FindAll(".hourly-items").Count);

        section.Find("button").Click();
        Assert.Empty(section.FindAll(".hourly-items"));
    }
}
