using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace MailClient.Json
{
    /// <summary>
    /// Writes a TBase with its class name in "$type" ahead of its properties, and reads it back as
    /// the class of that name among the non-abstract TBase types of TBase's assembly. A name it
    /// doesn't know is read as TUnknown, which keeps the name and the other properties as they
    /// were and writes them out again unchanged. Null properties are left out, as the XML
    /// serializer leaves out null elements: a restriction's flag setters take any value, null too.
    /// </summary>
    public class TypeNameJsonConverter<TBase, TUnknown> : JsonConverter<TBase>
        where TBase : class
        where TUnknown : TBase, IUnknownJsonDeserializedType, new()
    {
        private const string TypeProperty = "$type";

        private readonly Dictionary<string, Type> types = typeof(TBase).Assembly.GetTypes()
            .Where(type => typeof(TBase).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(TUnknown))
            .ToDictionary(type => type.Name);

        public override TBase Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            using var document = JsonDocument.ParseValue(ref reader);
            var name = document.RootElement.TryGetProperty(TypeProperty, out var typeName) ? typeName.GetString() : null;
            if (name != null && types.TryGetValue(name, out var type))
                return (TBase)document.RootElement.Deserialize(type, options);

            return new TUnknown
            {
                OriginalTypeName = name,
                AdditionalProperties = document.RootElement.EnumerateObject()
                    .Where(property => property.Name != TypeProperty)
                    .ToDictionary(property => property.Name, property => property.Value.Clone())
            };
        }

        public override void Write(Utf8JsonWriter writer, TBase value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();
            if (value is IUnknownJsonDeserializedType unknown)
            {
                if (unknown.OriginalTypeName != null)
                    writer.WriteString(TypeProperty, unknown.OriginalTypeName);
                foreach (var property in unknown.AdditionalProperties ?? new Dictionary<string, JsonElement>())
                {
                    writer.WritePropertyName(property.Key);
                    property.Value.WriteTo(writer);
                }
            }
            else
            {
                writer.WriteString(TypeProperty, value.GetType().Name);
                using var document = JsonSerializer.SerializeToDocument(value, value.GetType(), options);
                foreach (var property in document.RootElement.EnumerateObject().Where(property => property.Value.ValueKind != JsonValueKind.Null))
                    property.WriteTo(writer);
            }
            writer.WriteEndObject();
        }
    }
}
