/*
 * Maps bool to JSON 1 or 0 and back. On read, only a token whose text is "1" gives true, so "0",
 * "true" or any other value reads as false.
 */
using System;
using Newtonsoft.Json;

namespace Pelbelix.Models.Json
{
    public class BoolConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(((bool)value) ? 1 : 0);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return reader.Value.ToString() == "1";
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Boolean);
        }
    }
}
