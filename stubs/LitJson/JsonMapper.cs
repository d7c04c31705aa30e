// Stand-in for the LitJson fork under MIVEFEN.LitJson (outside code; the served LitJson package lacks
// JsonIgnore and JsonInclude): JsonMapper handed on to System.Text.Json. Public fields and readable
// properties are written, [JsonIgnore] members are not, private fields marked [JsonInclude] are, and a
// class that only enumerates (not a list or a map) is written by its members, as LitJson does.
using System;
using System.Collections;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace MIVEFEN.LitJson
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class JsonIgnoreAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class JsonIncludeAttribute : Attribute
    {
    }

    public class JsonWriter
    {
        internal readonly StringBuilder sb;

        public bool PrettyPrint { get; set; }

        public JsonWriter(StringBuilder sb)
        {
            this.sb = sb;
        }
    }

    public static class JsonMapper
    {
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { TypeInfoResolver = new Resolver(), Converters = { new AnyConverter() } };
        static readonly JsonSerializerOptions Pretty = new JsonSerializerOptions(Options) { WriteIndented = true };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, Options);
        }

        public static void ToJson(object obj, JsonWriter writer)
        {
            // System.Text.Json indents by two spaces, while LitJson's JsonWriter indents by four
            // by default. Pretty text from this stub therefore differs in spacing from LitJson's,
            // though not in content.
            writer.sb.Append(JsonSerializer.Serialize(obj, writer.PrettyPrint ? Pretty : Options));
        }

        public static T ToObject<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, Options);
        }

        static JsonTypeInfo ObjectInfo<T>(JsonSerializerOptions options)
        {
            return JsonMetadataServices.CreateObjectInfo<T>(options, new JsonObjectInfoValues<T>
            {
                ObjectCreator = () => (T)Activator.CreateInstance(typeof(T), true),
                PropertyMetadataInitializer = _ => new JsonPropertyInfo[0]
            });
        }

        class Resolver : DefaultJsonTypeInfoResolver
        {
            public override JsonTypeInfo GetTypeInfo(Type type, JsonSerializerOptions options)
            {
                JsonTypeInfo info = base.GetTypeInfo(type, options);
                if (info.Kind == JsonTypeInfoKind.Enumerable && !typeof(IList).IsAssignableFrom(type))
                    info = (JsonTypeInfo)typeof(JsonMapper).GetMethod(nameof(ObjectInfo), BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(type).Invoke(null, new object[] { options });
                if (info.Kind != JsonTypeInfoKind.Object)
                    return info;
                info.Properties.Clear();
                foreach (MemberInfo m in type.GetMembers(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                {
                    FieldInfo f = m as FieldInfo;
                    PropertyInfo p = m as PropertyInfo;
                    bool shown = f != null ? f.IsPublic || f.IsDefined(typeof(JsonIncludeAttribute))
                        : p != null && p.GetGetMethod() != null && p.GetIndexParameters().Length == 0;
                    if (!shown || m.IsDefined(typeof(JsonIgnoreAttribute)))
                        continue;
                    JsonPropertyInfo jp = info.CreateJsonPropertyInfo(f != null ? f.FieldType : p.PropertyType, m.Name);
                    jp.Get = f != null ? f.GetValue : p.GetValue;
                    if (f != null)
                        jp.Set = f.SetValue;
                    else if (p.GetSetMethod() != null)
                        jp.Set = p.SetValue;
                    info.Properties.Add(jp);
                }
                return info;
            }
        }

        /// Values typed object read as MiniJSON shapes them (maps, lists, string, long, double, bool).
        class AnyConverter : JsonConverter<object>
        {
            public override object Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                using (JsonDocument doc = JsonDocument.ParseValue(ref reader))
                    return MiniJSON.Json.Deserialize(doc.RootElement.GetRawText());
            }

            public override void Write(Utf8JsonWriter writer, object value, JsonSerializerOptions options)
            {
                JsonSerializer.Serialize(writer, value, value.GetType(), options);
            }
        }
    }
}
