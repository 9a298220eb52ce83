/*
 * Provides three Newtonsoft converters, for decimal, double and float and their nullable forms.
 * All three read with the invariant culture and return null for a JSON null. They write the value
 * as a JSON string, not a number, with exactly eight decimal places. DeepCopyService passes them
 * to its type-converting copy.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace Valdafen.OpenBanking.Utils
{
    public class DecimalJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(decimal) || objectType == typeof(decimal?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Convert.ToDecimal accepts both numeric tokens and strings, so values written by
            // WriteJson as strings read back.
            if (reader.TokenType == JsonToken.Null) return null;
                return Convert.ToDecimal(reader.Value, CultureInfo.InvariantCulture);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // The # placeholders drop a zero integer part, and the value is rounded to eight
            // decimals: 12.3 becomes "12.30000000", 0.5 becomes ".50000000" and -0.5 becomes
            // "-.50000000".
            writer.WriteValue(((decimal)value).ToString("################.00000000", CultureInfo.InvariantCulture));
        }
    }

    public class DoubleJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(double) || objectType == typeof(double?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;
                // Same handling as the decimal reader, producing a double.
                return Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Same format as the decimal writer; binary rounding of the double shows up within the
            // eight decimals.
            writer.WriteValue(((double)value).ToString("################.00000000", CultureInfo.InvariantCulture));
        }
    }

    public class FloatJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(float) || objectType == typeof(float?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;
                // Same handling as the decimal reader, producing a float.
                return Convert.ToSingle(reader.Value, CultureInfo.InvariantCulture);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Same format again; a float's limited precision shows up within the eight decimals.
            writer.WriteValue(((float)value).ToString("################.00000000", CultureInfo.InvariantCulture));
        }
    }
}
