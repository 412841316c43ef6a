/*
 * A Json.NET converter that stores a DateTime as a JSON integer of whole seconds since the Unix
 * epoch, and reads such an integer back as a UTC DateTime; any other token or value type throws.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

public sealed class UnixSecondsConverter : DateTimeConverterBase
{
    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        if (reader.TokenType != JsonToken.Integer)
            throw new Exception(string.Format(ResourceStrings.Lookup(-467657469), reader.TokenType));
        // E.g. 86400 reads as one day after the epoch, with Kind set to UTC.
        return DateTimeOffset.FromUnixTimeSeconds((long)reader.Value).UtcDateTime;
    }
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        long v;
        if (!(value is DateTime))
            throw new Exception(ResourceStrings.Lookup(-467660093));
        // The implicit conversion treats a DateTime with Local or Unspecified kind as local time,
        // so the local offset is applied before the seconds are counted.
        DateTimeOffset dateTimeOffset = (DateTime)value;
        v = dateTimeOffset.ToUnixTimeSeconds();
        writer.WriteValue(v);
    }
}
