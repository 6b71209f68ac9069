// Stand-in for the Visual Crossing timeline web API, which is on the internet and needs an account key.
// It serves the same path and the fields that the app's VisualCrossing* classes read, with every value
// computed from the location and the date: 15 days from the local today, 24 hours each, in °F.

var app = WebApplication.CreateBuilder(args).Build();

app.Use((context, next) =>
{
    context.Response.Headers.AccessControlAllowOrigin = "*";
    return next(context);
});

// Any non-empty key is accepted and every other query parameter is ignored, so the answer is
// always in °F and always holds 15 days. The real timeline API checks the key against an account
// and honours options such as unitGroup.
app.MapGet("/VisualCrossingWebServices/rest/services/timeline/{location}", (string location, string? key) =>
    string.IsNullOrEmpty(key) ? Results.Unauthorized() : Results.Json(Timeline(location, DateTime.Today)));

app.Run();

static object Timeline(string location, DateTime today)
{
    var seed = location.ToLowerInvariant().Aggregate(17, (hash, c) => unchecked(hash * 31 + c));
    var latitude = 25 + Noise(seed, 1) * 25;
    var days = Enumerable.Range(0, 15).Select(i => Day(seed, latitude, today.AddDays(i))).ToArray();
    var trend = days[^1].tempmax - days[0].tempmax;
    return new
    {
        latitude = Math.Round(latitude, 2),
        longitude = Math.Round(-70 - Noise(seed, 2) * 50, 2),
        resolvedAddress = location,
        address = location,
        timezone = TimeZoneInfo.Local.Id,
        description = trend > 5 ? "Warming trend in the coming days." : trend < -5 ? "Cooling trend in the coming days." : "Similar temperatures continuing.",
        days
    };
}

static Day Day(int seed, double latitude, DateTime date)
{
    var (sunrise, sunset, noonElevation) = SunTimes(latitude, date.DayOfYear);
    var dayCloud = Noise(seed, date.DayOfYear + 1000 * date.Year) * 100;
    // Seasonal mean, colder further north and in winter, then the location's and the day's own offset.
    var mean = 62 - 18 * Math.Cos(2 * Math.PI * (date.DayOfYear - 15) / 365.25) - (latitude - 30) * 0.8
               + Noise(seed, 3) * 10 - 5 + Noise(seed, date.DayOfYear + 7) * 8 - 4;
    var hours = Enumerable.Range(0, 24).Select(h => Hour(seed, date, h, mean, dayCloud, sunrise, sunset, 12 * Math.Pow(Math.Sin(noonElevation), 2))).ToArray();
    var icon = hours[10..16].GroupBy(h => h.icon.Replace("-night", "-day")).MaxBy(g => g.Count())!.Key;
    return new Day(
        date.ToString("yyyy-MM-dd"), hours.Max(h => h.temp), hours.Min(h => h.temp), Math.Round(hours.Average(h => h.temp), 1),
        Math.Round(hours.Average(h => h.feelslike), 1), Math.Round(hours.Average(h => h.dew), 1), Math.Round(hours.Average(h => h.humidity), 1),
        Math.Round(hours.Sum(h => h.precip), 2), hours.Max(h => h.precipprob), hours.Max(h => h.windspeed), hours[12].winddir,
        Math.Round(hours.Average(h => h.pressure), 1), Math.Round(hours.Average(h => h.cloudcover), 1), hours.Min(h => h.visibility),
        hours.Max(h => h.uvindex), Conditions(icon), $"{Conditions(icon)} throughout the day.", icon,
        sunrise.ToString(@"hh\:mm\:ss"), sunset.ToString(@"hh\:mm\:ss"), MoonPhase(date), hours);
}

static Hour Hour(int seed, DateTime date, int hour, double mean, double dayCloud, TimeSpan sunrise, TimeSpan sunset, double uvPeak)
{
    var key = date.DayOfYear * 24 + hour;
    var cloud = Math.Clamp(dayCloud * 0.7 + Noise(seed, key) * 30 + 10 * Math.Sin((hour + seed % 7) / 3.0), 0, 100);
    var precipprob = Math.Round(Math.Clamp((cloud - 70) * 3, 0, 100));
    // Warmest mid-afternoon, coolest before dawn; clouds damp the swing.
    var temp = Math.Round(mean + 10 * (1 - cloud / 200) * Math.Cos(2 * Math.PI * (hour - 15) / 24), 1);
    var humidity = Math.Round(Math.Clamp(35 + cloud * 0.5 + Math.Abs(hour - 15) * 1.2, 20, 100), 1);
    var windspeed = Math.Round(4 + Noise(seed, key + 5) * 12 + cloud / 10, 1);
    var isDay = hour >= sunrise.TotalHours && hour < sunset.TotalHours;
    var sun = isDay ? Math.Sin(Math.PI * (hour - sunrise.TotalHours) / (sunset - sunrise).TotalHours) : 0;
    var icon = Icon(cloud, precipprob, temp, windspeed, humidity, isDay);
    return new Hour(
        $"{hour:00}:00:00", temp, Math.Round(temp - (temp > 50 ? 0 : windspeed / 2), 1), Math.Round(temp - (100 - humidity) * 9 / 25, 1),
        humidity, precipprob >= 50 ? Math.Round(precipprob / 500, 2) : 0, precipprob, windspeed, Math.Round(Noise(seed, key + 9) * 360),
        Math.Round(1022 - cloud / 8, 1), Math.Round(cloud, 1), Math.Round(10 - precipprob / 20, 1),
        Math.Round(sun * uvPeak * (1 - cloud / 150)), Conditions(icon), icon);
}

static string Icon(double cloud, double precipprob, double temp, double windspeed, double humidity, bool isDay)
{
    var part = isDay ? "day" : "night";
    if (precipprob >= 50) return temp <= 32 ? "snow" : cloud > 95 ? "rain" : $"showers-{part}";
    if (humidity > 90) return "fog";
    if (cloud > 70) return "cloudy";
    if (windspeed > 22) return "wind";
    return cloud > 35 ? $"partly-cloudy-{part}" : $"clear-{part}";
}

static string Conditions(string icon) => icon.Split('-')[0] switch
{
    "rain" or "showers" => "Rain",
    "snow" => "Snow",
    "fog" => "Fog",
    "cloudy" => "Overcast",
    "wind" => "Windy",
    "partly" => "Partially cloudy",
    _ => "Clear"
};

// Sunrise, sunset (around a local noon at 12:30) and the sun's noon elevation, from its declination that day.
static (TimeSpan Sunrise, TimeSpan Sunset, double NoonElevation) SunTimes(double latitude, int dayOfYear)
{
    var declination = 23.44 * Math.Sin(2 * Math.PI * (284 + dayOfYear) / 365.0) * Math.PI / 180;
    var hourAngle = Math.Acos(Math.Clamp(-Math.Tan(latitude * Math.PI / 180) * Math.Tan(declination), -1, 1));
    var halfDay = TimeSpan.FromHours(hourAngle * 180 / Math.PI / 15);
    var noon = new TimeSpan(12, 30, 0);
    return (TimeSpan.FromSeconds(Math.Round((noon - halfDay).TotalSeconds)), TimeSpan.FromSeconds(Math.Round((noon + halfDay).TotalSeconds)),
        Math.PI / 2 - Math.Abs(latitude * Math.PI / 180 - declination));
}

// Fraction of the lunar cycle since a known new moon (6 January 2000, 18:14 UTC).
static double MoonPhase(DateTime date)
{
    var phase = ((date - new DateTime(2000, 1, 6, 18, 14, 0)).TotalDays / 29.530588853) % 1;
    return Math.Round(phase, 2) % 1;
}

static double Noise(int seed, int key)
{
    var x = unchecked((uint)(seed * 374761393 + key * 668265263));
    x = unchecked((x ^ (x >> 13)) * 1274126177);
    return (x ^ (x >> 16)) / (double)uint.MaxValue;
}

record Hour(string datetime, double temp, double feelslike, double dew, double humidity, double precip, double precipprob,
    double windspeed, double winddir, double pressure, double cloudcover, double visibility, double uvindex, string conditions, string icon);

record Day(string datetime, double tempmax, double tempmin, double temp, double feelslike, double dew, double humidity, double precip,
    double precipprob, double windspeed, double winddir, double pressure, double cloudcover, double visibility, double uvindex,
    string conditions, string description, string icon, string sunrise, string sunset, double moonphase, Hour[] hours);
