/*
 * Converts JSON text to plain objects and back with System.Text.Json. Deserialize parses into a
 * JsonDocument, and ToObject walks it recursively: objects become dictionaries, arrays become
 * lists, and numbers become long when whole, otherwise double. Serialize sends values through a
 * Utf8JsonWriter into a memory stream, with Write recursing by runtime type, and reads the bytes
 * back as UTF-8 only after the writer is closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJsonLib
{
    /// <summary>
    /// JSON text to and from plain objects: Dictionary&lt;string, object&gt;, List&lt;object&gt;, long,
    /// double, string, bool and null.
    /// </summary>
    public static class Json
    {
        public static object Deserialize(string json)
        {
            // A null text gives null rather than an exception; malformed text still throws from
            // Parse.
            if (json == null)
            {
                return null;
            }
            // The document is disposed when this block ends, so ToObject copies every value out
            // into new objects before returning.
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return ToObject(document.RootElement);
            }
        }

        private static object ToObject(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        // A repeated key keeps its last value, because the indexer overwrites.
                        dict[property.Name] = ToObject(property.Value);
                    }
                    return dict;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        list.Add(ToObject(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long integer;
                    // A whole number in long range becomes a long, e.g. 3 gives 3L, while 3.5 or
                    // 1e30 fall through to double.
                    if (element.TryGetInt64(out integer))
                    {
                        return integer;
                    }
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                // JSON null maps to null.
                default:
                    return null;
            }
        }

        public static string Serialize(object obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // Closing the writer flushes it, so the stream holds every byte before ToArray
                // reads it.
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
                {
                    Write(writer, obj);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static void Write(Utf8JsonWriter writer, object obj)
        {
            // Case order matters. A string is IEnumerable and would otherwise be written as an
            // array. A dictionary is also IEnumerable, so it must be tested before the list case.
            // Enums are IConvertible but are caught first and written as their numeric value.
            switch (obj)
            {
                case null:
                    writer.WriteNullValue();
                    break;
                case string text:
                    writer.WriteStringValue(text);
                    break;
                case bool flag:
                    writer.WriteBooleanValue(flag);
                    break;
                case Enum value:
                    writer.WriteNumberValue(Convert.ToInt64(value));
                    break;
                case float single:
                    writer.WriteNumberValue(single);
                    break;
                case double real:
                    writer.WriteNumberValue(real);
                    break;
                case decimal money:
                    writer.WriteNumberValue(money);
                    break;
                case IDictionary dict:
                    writer.WriteStartObject();
                    foreach (DictionaryEntry entry in dict)
                    {
                        // Keys are turned into invariant-culture text, so an int key 5 becomes the
                        // property name "5".
                        writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                        Write(writer, entry.Value);
                    }
                    writer.WriteEndObject();
                    break;
                case IEnumerable list:
                    writer.WriteStartArray();
                    foreach (object item in list)
                    {
                        Write(writer, item);
                    }
                    writer.WriteEndArray();
                    break;
                // The remaining convertible values, such as int or long, are written as integers
                // through ToInt64.
                case IConvertible number:
                    writer.WriteNumberValue(number.ToInt64(CultureInfo.InvariantCulture));
                    break;
                // Any other value is written as its ToString text.
                default:
                    writer.WriteStringValue(obj.ToString());
                    break;
            }
        }
    }
}
