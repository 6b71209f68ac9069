using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace MyWeather.Utils.Json;

/// <summary>
/// Reads the provider's datetime values: a day's date ("2026-12-13") or an hour's time of day
/// ("14:00:00"), which keeps the default date 0001-01-01 until the service sets the day's.
/// </summary>
public sealed class DateTimeJsonConverter : JsonConverter<DateTime>
{
    public override DateTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        return DateTime.Parse(reader.GetString()!, CultureInfo.InvariantCulture, DateTimeStyles.NoCurrentDateDefault);
    }

    public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options)
    {
        writer.WriteStringValue(value);
    }
}
