/*
 * Tests the Visual Crossing client against a one-request HttpListener on a free local port, which
 * answers with a fixed status and body and reports the path it was asked for. It also tests the
 * converter that reads the provider's dates and times of day.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using MyWeather.Services;
using MyWeather.Utils.Json;

namespace MyWeather.Tests;

public class VisualCrossingWeatherServiceTests
{
    /// <summary>
    /// The first day has hours 06, 07, 08, 17 and 18 around a 07:05 sunrise and a 17:25 sunset. The
    /// second day starts with a 41° hour at 05:00, which becomes the first day's early-morning
    /// data.
    /// </summary>
    private const string Timeline = """
        {"address":"Manvel","description":"Cooler","days":[
          {"datetime":"2026-12-13","sunrise":"07:05:00","sunset":"17:25:00","moonphase":0.25,"tempmax":60,"tempmin":40,
           "hours":[{"datetime":"06:00:00"},{"datetime":"07:00:00"},{"datetime":"08:00:00"},{"datetime":"17:00:00"},{"datetime":"18:00:00"}]},
          {"datetime":"2026-12-14","sunrise":"07:06:00","sunset":"17:26:00","moonphase":0.28,
           "hours":[{"datetime":"05:00:00","temp":41},{"datetime":"06:00:00"},{"datetime":"08:00:00"},{"datetime":"18:00:00"}]}]}
        """;

    [Fact]
    public void Converter_reads_a_date_and_a_time_of_day()
    {
        var options = new JsonSerializerOptions { Converters = { new DateTimeJsonConverter() } };

        Assert.Equal(new DateTime(2026, 12, 13), JsonSerializer.Deserialize<DateTime>("\"2026-12-13\"", options));
        Assert.Equal(new DateTime(1, 1, 1, 14, 30, 0), JsonSerializer.Deserialize<DateTime>("\"14:30:00\"", options));
    }

    [Fact]
    public async Task Fetch_maps_days_and_hours_with_markers_and_next_morning()
    {
        var (data, path) = await FetchAsync(200, Timeline);

        Assert.Equal("/VisualCrossingWebServices/rest/services/timeline/Manvel", path);
        Assert.Equal("Cooler", data!.Description);
        var (today, tomorrow) = (data.Days[0], data.Days[1]);
        // Sunrise and sunset markers go in after the last hour before their time and take the
        // day's date, so the Sunset marker sits at index 5 as 17:25. Only the next day's hours
        // before its 07:06 sunrise, 05 and 06, move into today's morning data with their own date,
        // and the last day has none.
        Assert.Equal("06 07 Sunrise 08 17 Sunset 18", Sequence(today.Hours));
        Assert.Equal("05 06 Sunrise 08 Sunset 18", Sequence(tomorrow.Hours));
        Assert.All(today.Hours, h => Assert.Equal(new DateTime(2026, 12, 13), h.Datetime.Date));
        Assert.Equal(new DateTime(2026, 12, 13, 17, 25, 0), today.Hours[5].Datetime);
        Assert.Equal("05 06", Sequence(today.MidnightToMorningData!));
        Assert.Equal(41, today.MidnightToMorningData![0].Temperature);
        Assert.Equal(new DateTime(2026, 12, 14, 5, 0, 0), today.MidnightToMorningData[0].Datetime);
        Assert.Null(tomorrow.MidnightToMorningData);
    }

    [Fact]
    public async Task Fetch_gives_null_on_an_error_status()
    {
        // A 401 with an empty body gives null rather than an exception.
        var (data, _) = await FetchAsync(401, "");

        Assert.Null(data);
    }

    private static string Sequence(IEnumerable<HourlyWeatherData> hours) =>
        string.Join(" ", hours.Select(h => h.SpecialTime?.ToString() ?? h.Datetime.ToString("HH")));

    private static async Task<(WeatherData? Data, string? Path)> FetchAsync(int status, string body)
    {
        // Port 0 lets the OS pick a free port, which is released again so the listener can take
        // it.
        var port = FreePort();
        using var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        var serve = Task.Run(async () =>
        {
            var context = await listener.GetContextAsync();
            context.Response.StatusCode = status;
            await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(body));
            context.Response.Close();
            return context.Request.Url!.AbsolutePath;
        });

        var service = new VisualCrossingWeatherService { BaseAddress = $"http://127.0.0.1:{port}" };
        var data = await service.GetWeatherDataAsync("Manvel");
        return (data, await serve);
    }

    private static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}
