/*
 * Renders the Home page with bUnit against in-memory doubles: a weather service that records each
 * location asked and returns a preset answer, a clock fixed at 09:30, and an executor fired by
 * hand instead of a timer. Tests seed the cache through a stubbed localStorage.getItem and read
 * setItem calls to see what was stored. Forecasts are given in Fahrenheit and the page shows
 * Celsius until the unit control is used, so 50 shows as 10˚ and 68 as 20˚.
 */
using System.Text.Json;
using Blazored.LocalStorage;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MyWeather.Models;
using MyWeather.Services;
using MyWeather.Shared;
using MyWeather.Utils;

namespace MyWeather.Tests;

public class HomeTests : BunitContext
{
    private static readonly DateTime Now = new(2026, 12, 13, 9, 30, 0);
    private readonly FakeWeatherService _weatherService = new();
    private readonly ManualExecutor _executor = new();

    public HomeTests()
    {
        // WeatherOptions.Default is reached through the type, not through this test's services, so
        // it is reset here to start each test in Celsius whatever an earlier test left.
        WeatherOptions.Default.UseFahrenheit = false;
        // In loose mode unplanned JS calls return default values instead of throwing, so getItem
        // gives null and the page starts without a cache unless a test sets one up.
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddBlazoredLocalStorage();
        Services.AddScoped<IStorageService, StorageService>();
        Services.AddSingleton<IDateTimeProvider>(new FixedClock(Now));
        Services.AddSingleton<IWeatherService>(_weatherService);
        Services.AddSingleton<IPeriodicExecutor>(_executor);
    }

    private static WeatherData Forecast(double temperature)
    {
        DayWeatherData Day(DateTime date) => new()
        {
            Datetime = date, Description = "Sunny all day", MaxTemperature = temperature, MinTemperature = temperature,
            Hours =
            [
                new HourlyWeatherData { Datetime = date.AddHours(7), SpecialTime = SpecialTime.Sunrise },
                .. WeatherDataExtTests.Hours(date).Select(h => { h.Temperature = temperature; return h; })
            ]
        };
        return new WeatherData { Days = [Day(Now.Date), Day(Now.Date.AddDays(1))] };
    }

    private static string Header(IRenderedComponent<Home> home) => home.Find(".head-large-text").TextContent;

    /// <summary>
    /// Takes the second argument of the last setItem call for the key, so a later write overrides
    /// an earlier one.
    /// </summary>
    private string? Stored(string key) => JSInterop.Invocations["localStorage.setItem"]
        .LastOrDefault(i => (string?)i.Arguments[0] == key).Arguments?[1] as string;

    [Fact]
    public void First_load_asks_the_service_and_stores_the_cache()
    {
        _weatherService.Answer = Forecast(50);

        var home = Render<Home>();

        Assert.Equal(["Manvel"], _weatherService.Locations);
        Assert.Equal("10˚", Header(home));
        Assert.Equal("Sunny all day", home.Find(".today-description").TextContent);
        // 25 is the 24 hours after 09:30 plus tomorrow's 07:00 sunrise marker, the only marker in
        // that window; the 2 buttons are the two days and the 8 footer items are today's details.
        Assert.Equal(25, home.FindAll(".hourly-item").Count);
        Assert.Equal(2, home.FindAll("button.collapsible").Count);
        Assert.Equal(8, home.FindAll("#day-weather-footer .footer-item").Count);
        var cache = JsonSerializer.Deserialize<WeatherDataCache>(Stored(nameof(WeatherDataCache))!, JsonSerializerOptions.Web)!;
        Assert.Equal(Now, cache.DateTime);
        Assert.Equal(2, cache.WeatherData!.Days.Count);
    }

    /// <summary>
    /// The ages sit on either side of the freshness limit. At 30 minutes the cache is shown and the
    /// service is not asked; at 90 minutes the service is asked, but its answer is null, so the
    /// stale cache stays on screen.
    /// </summary>
    [Theory]
    [InlineData(30, 0, "20˚")]
    [InlineData(90, 1, "20˚")]
    public void A_fresh_cache_is_shown_without_asking_and_a_stale_one_is_kept_without_an_answer(int ageMinutes, int asked, string shown)
    {
        var cache = new WeatherDataCache { WeatherData = Forecast(68), DateTime = Now.AddMinutes(-ageMinutes) };
        JSInterop.Setup<string>("localStorage.getItem", nameof(WeatherDataCache)).SetResult(JsonSerializer.Serialize(cache));

        var home = Render<Home>();

        Assert.Equal(asked, _weatherService.Locations.Count);
        Assert.Equal(shown, Header(home));
    }

    [Fact]
    public void No_forecast_shows_the_empty_state()
    {
        var home = Render<Home>();

        Assert.Empty(home.FindAll(".head-large-text"));
        Assert.Empty(home.FindAll("button.collapsible"));
    }

    [Fact]
    public void The_unit_control_switches_the_temperatures_and_is_kept()
    {
        _weatherService.Answer = Forecast(50);
        var home = Render<Home>();

        home.Find(".unit-toggle").Click();

        Assert.Equal("50˚", Header(home));
        Assert.Contains("50˚ 50˚", home.Find("button.collapsible").TextContent);
        Assert.True(JsonSerializer.Deserialize<WeatherOptions>(Stored(nameof(WeatherOptions))!)!.UseFahrenheit);
    }

    [Fact]
    public async Task Execute_reloads_the_forecast()
    {
        _weatherService.Answer = Forecast(50);
        var home = Render<Home>();

        _weatherService.Answer = Forecast(68);
        _executor.Fire();

        // The header is polled rather than read once, since the reload need not have rendered when
        // Fire returns; after disposal the page must have removed its Execute handler.
        home.WaitForAssertion(() => Assert.Equal("20˚", Header(home)));
        Assert.Equal(2, _weatherService.Locations.Count);
        await DisposeComponentsAsync();
        Assert.False(_executor.HasSubscribers);
    }

    private sealed class FakeWeatherService : IWeatherService
    {
        public WeatherData? Answer { get; set; }
        public List<string> Locations { get; } = [];

        public Task<WeatherData?> GetWeatherDataAsync(string location)
        {
            Locations.Add(location);
            return Task.FromResult(Answer);
        }
    }

    private sealed class ManualExecutor : IPeriodicExecutor
    {
        public event EventHandler? Execute;
        public bool HasSubscribers => Execute != null;
        public void Fire() => Execute?.Invoke(this, EventArgs.Empty);
    }
}
