// Stand-in for the Procurios JSON library, written from the game's calls:
// JsonDecode/JsonEncode hand the work on to System.Text.Json.
// Objects come back as Hashtable, arrays as ArrayList, numbers as boxed double.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace Procurios.Public
{
    /// <summary>
    /// Decoding parses the text with JsonDocument and walks the tree recursively through Convert.
    /// Encoding walks the value recursively through Write, which tests string, bool and char before
    /// IDictionary, IList and IConvertible, so any other object is written as its quoted
    /// ToString(). Malformed text decodes to null.
    /// </summary>
    public class JSON
    {
        public static object JsonDecode(string json)
        {
            if (json == null) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                    return Convert(doc.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Hashtable table = new Hashtable();
                    foreach (JsonProperty p in e.EnumerateObject())
                        table[p.Name] = Convert(p.Value);
                    return table;
                case JsonValueKind.Array:
                    ArrayList list = new ArrayList();
                    foreach (JsonElement item in e.EnumerateArray())
                        list.Add(Convert(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        public static string JsonEncode(object json)
        {
            StringBuilder builder = new StringBuilder();
            Write(builder, json);
            return builder.ToString();
        }

        static void Write(StringBuilder b, object value)
        {
            if (value == null) { b.Append("null"); return; }
            if (value is string s) { b.Append(JsonSerializer.Serialize(s)); return; }
            if (value is bool flag) { b.Append(flag ? "true" : "false"); return; }
            if (value is char c) { b.Append(JsonSerializer.Serialize(c.ToString())); return; }
            if (value is IDictionary dict)
            {
                b.Append('{');
                bool first = true;
                foreach (DictionaryEntry entry in dict)
                {
                    if (!first) b.Append(',');
                    first = false;
                    b.Append(JsonSerializer.Serialize(entry.Key.ToString())).Append(':');
                    Write(b, entry.Value);
                }
                b.Append('}');
                return;
            }
            if (value is IList list)
            {
                b.Append('[');
                for (int i = 0; i < list.Count; i++)
                {
                    if (i > 0) b.Append(',');
                    Write(b, list[i]);
                }
                b.Append(']');
                return;
            }
            // Numbers, and enums as their number (the game reads them back as double).
            if (value is IConvertible number && !(value is DateTime))
            {
                b.Append(System.Convert.ToDouble(number, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
                return;
            }
            b.Append(JsonSerializer.Serialize(value.ToString()));
        }
    }
}
