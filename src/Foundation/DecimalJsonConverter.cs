using System;
using System.Globalization;
using Newtonsoft.Json;

/// <summary>
/// Reads a decimal that the JSON gives either as a number or as a string holding one (invariant
/// culture); a null or empty value reads as zero. Writes the decimal as a number.
/// </summary>
public sealed class DecimalJsonConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(decimal) || objectType == typeof(decimal?);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        switch (reader.TokenType)
        {
            case JsonToken.Null:
                return objectType == typeof(decimal?) ? null : (object)0m;
            case JsonToken.Integer:
            case JsonToken.Float:
                return Convert.ToDecimal(reader.Value, CultureInfo.InvariantCulture);
            case JsonToken.String:
                string text = ((string)reader.Value).Trim();
                if (text.Length == 0)
                    return objectType == typeof(decimal?) ? null : (object)0m;
                return decimal.Parse(text, NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
            default:
                throw new JsonSerializationException("Unexpected token " + reader.TokenType + " for a decimal value.");
        }
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        writer.WriteValue((decimal?)value);
    }
}
