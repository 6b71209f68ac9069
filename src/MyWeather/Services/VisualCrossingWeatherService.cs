/*
 * Fetches a location's forecast from the Visual Crossing timeline API and converts it to the app's
 * WeatherData. GetWeatherDataAsyncImpl builds the request, throws on a non-success status and
 * deserializes the body. ToWeatherData converts each day with ToDayWeatherData, then links each
 * day to the following day's early hours. ToDayWeatherData dates every hourly record to its day,
 * inserts sunrise and sunset markers in time order and copies the shared fields through
 * CopyWeatherData. Exceptions thrown here, such as from parsing or HTTP errors, surface from the
 * base class as a null result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

using MyWeather.Utils.Json;

namespace MyWeather.Services;

public sealed class VisualCrossingWeatherService : WeatherServiceBase
{
    /// <summary>
    /// Scheme, host and port of the timeline web API; the path stays the provider's.
    /// </summary>
    public string BaseAddress { get; set; } = "https://weather.visualcrossing.com";
    private string BaseUri => $"{BaseAddress}/VisualCrossingWebServices/rest/services/timeline";
    private const string ApiKey = "YOUR_API_KEY";

    private static readonly JsonSerializerOptions SerializerOptions = new()
    {
        Converters = { new DateTimeJsonConverter() }
    };

    protected override async Task<WeatherData?> GetWeatherDataAsyncImpl(string location)
    {
        // The location is escaped as one path segment; iconSet selects the icon naming scheme
        // that is stored in Icon.
        var uri = $"{BaseUri}/{Uri.EscapeDataString(location)}?iconSet=icons2&key={ApiKey}";
        var request = new HttpRequestMessage(HttpMethod.Get, uri);
        var response = await HttpClient.SendAsync(request).ConfigureAwait(false);

        // A non-success status throws here, and the base class turns that into a null result.
        response.EnsureSuccessStatusCode();

        var rawContent = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
        // Deserialize returns null for a JSON null body, which ToWeatherData passes on as null;
        // malformed JSON throws instead.
        var weatherData = JsonSerializer.Deserialize<VisualCrossingWeatherData>(rawContent, SerializerOptions);

        return ToWeatherData(weatherData);
    }

    private WeatherData? ToWeatherData(VisualCrossingWeatherData? data)
    {
        if (data == null)
        {
            return null;
        }

        var days = data.days.Select(ToDayWeatherData).ToArray();

        // Each day except the last takes the following day's GetMidnightToMorning result, and the
        // last day keeps null because no later day exists. With three days, days 0 and 1 are
        // filled and day 2 is not.
        for (var i = 0; i < days.Length - 1; i++)
        {
            days[i].MidnightToMorningData = days[i + 1].GetMidnightToMorning();
        }

        return new WeatherData
        {
            Latitude = data.latitude,
            Longitude = data.longitude,
            ResolvedAddress = data.resolvedAddress,
            Address = data.address,
            Timezone = data.timezone,
            Description = data.description,
            Days = days
        };
    }

    private DayWeatherData ToDayWeatherData(VisualCrossingDayWeatherData data)
    {
        // Sunrise and Sunset combine the day's date with the parsed time strings, so the hourly
        // comparisons below happen on the same date.
        var result = new DayWeatherData
        {
            MaxTemperature = data.tempmax,
            MinTemperature = data.tempmin,
            Sunrise = ParseTime(data.sunrise, data.datetime),
            Sunset = ParseTime(data.sunset, data.datetime),
            MoonPhase = data.moonphase,
        };

        // Each marker is added at most once, just before the first hour strictly later than it.
        // Sunrise at 06:45 lands before the 07:00 entry, while sunrise at exactly 07:00 lands
        // before 08:00. If no hour is later, no marker is added.
        var isSunriseAdded = false;
        var isSunsetAdded = false;
        var hoursData = new List<HourlyWeatherData>();

        foreach (var item in data.hours)
        {
            // Dating the record first makes a 07:00 hour compare against this same day's sunrise
            // rather than whatever date the parsed value carried.
            item.datetime = SetDate(item.datetime, data.datetime);

            if (!isSunriseAdded && item.datetime > result.Sunrise)
            {
                isSunriseAdded = true;

                var value = new HourlyWeatherData
                {
                    Datetime = result.Sunrise,
                    Icon = "sunrise",
                    SpecialTime = SpecialTime.Sunrise
                };
                hoursData.Add(value);
            }

            // Checked independently of sunrise, so when both events fall before the same hour both
            // markers are added, sunrise first.
            if (!isSunsetAdded && item.datetime > result.Sunset)
            {
                isSunsetAdded = true;

                var value = new HourlyWeatherData
                {
                    Datetime = result.Sunset,
                    Icon = "sunset",
                    SpecialTime = SpecialTime.Sunset
                };
                hoursData.Add(value);
            }

            // The hourly record follows any marker inserted for it, keeping the list in time
            // order.
            hoursData.Add(ToHourlyWeatherData(data.datetime, item));
        }

        result.Hours = hoursData;
        // Runs after the hours are built and fills Datetime, Description and the other shared
        // fields from the day record.
        CopyWeatherData(data, result);

        return result;
    }

    /// <summary>
    /// Throws if time is null or not a valid TimeSpan string. Only hours, minutes and seconds are
    /// kept, so "06:45:12" becomes 06:45:12 on d's date.
    /// </summary>
    private static DateTime ParseTime(string time, DateTime d)
    {
        var timeValue = TimeSpan.Parse(time);
        return new DateTime(d.Year, d.Month, d.Day, timeValue.Hours, timeValue.Minutes, timeValue.Seconds);
    }

    /// <summary>
    /// Keeps t's clock time to the second and takes only the calendar date from d.
    /// </summary>
    private static DateTime SetDate(DateTime t, DateTime d)
    {
        return new DateTime(d.Year, d.Month, d.Day, t.Hour, t.Minute, t.Second);
    }

    /// <summary>
    /// CopyWeatherData sets Datetime from the record, then Datetime is rebuilt on date so the entry
    /// carries the owning day's date.
    /// </summary>
    private static HourlyWeatherData ToHourlyWeatherData(DateTime date, VisualCrossingHourlyWeatherData data)
    {
        var result = new HourlyWeatherData();

        CopyWeatherData(data, result);

        var time = data.datetime;
        result.Datetime = new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, time.Second);

        return result;
    }

    private static HourlyWeatherData ToHourlyWeatherData(VisualCrossingHourlyWeatherData data)
    {
        var result = new HourlyWeatherData();

        CopyWeatherData(data, result);

        return result;
    }

    /// <summary>
    /// Copies only the listed fields; snow, wind gust, cloud cover and the other remaining source
    /// fields are not carried over. It also overwrites to.Datetime.
    /// </summary>
    private static void CopyWeatherData(VisualCrossingWeatherDataBase data, WeatherDataBase to)
    {
        to.Datetime = data.datetime;
        to.Temperature = data.temp;
        to.FeelsLike = data.feelslike;
        to.Dew = data.dew;
        to.Humidity = data.humidity;
        to.Precipitation = data.precip;
        to.PrecipitationProb = data.precipprob;
        to.Visibility = data.visibility;
        to.SevereRisk = data.severerisk;
        to.Conditions = data.conditions;
        to.Description = data.description;
        to.Icon = data.icon;
        to.UvIndex = data.uvindex;
        to.WindDir = data.winddir;
        to.WindSpeed = data.windspeed;
        to.Pressure = data.pressure;
    }
}
