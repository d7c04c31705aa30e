// Stand-in for MiniJSON (an outside script that is not here): Json.Deserialize and Json.Serialize handed
// on to System.Text.Json, with MiniJSON's shapes: Dictionary<string, object>, List<object>, string, long,
// double, bool and null.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        /// Returns null for text that is not JSON, as MiniJSON does.
        public static object Deserialize(string json)
        {
            if (json == null)
                return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                    return Read(doc.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static string Serialize(object obj)
        {
            MemoryStream ms = new MemoryStream();
            using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                Write(w, obj);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> d = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject())
                        d[p.Name] = Read(p.Value);
                    return d;
                case JsonValueKind.Array:
                    List<object> l = new List<object>();
                    foreach (JsonElement x in e.EnumerateArray())
                        l.Add(Read(x));
                    return l;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long n;
                    // A number with an exponent but no point, such as 1e5, fails TryGetInt64 here
                    // and reads as the double 100000. MiniJSON parses such a number as a long and
                    // gets 0.
                    return e.TryGetInt64(out n) ? n : (object)e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        static void Write(Utf8JsonWriter w, object o)
        {
            switch (o)
            {
                case null:
                    w.WriteNullValue();
                    break;
                case string s:
                    w.WriteStringValue(s);
                    break;
                case bool b:
                    w.WriteBooleanValue(b);
                    break;
                case IDictionary d:
                    w.WriteStartObject();
                    foreach (DictionaryEntry e in d)
                    {
                        w.WritePropertyName(e.Key.ToString());
                        Write(w, e.Value);
                    }
                    w.WriteEndObject();
                    break;
                case IList l:
                    w.WriteStartArray();
                    foreach (object x in l)
                        Write(w, x);
                    w.WriteEndArray();
                    break;
                case float f:
                    w.WriteNumberValue(f);
                    break;
                case double f:
                    w.WriteNumberValue(f);
                    break;
                case decimal f:
                    w.WriteNumberValue(f);
                    break;
                case char c:
                    w.WriteStringValue(c.ToString());
                    break;
                case System.IConvertible c when o.GetType().IsPrimitive:
                    w.WriteNumberValue(c.ToInt64(null));
                    break;
                default:
                    w.WriteStringValue(o.ToString());
                    break;
            }
        }
    }
}
