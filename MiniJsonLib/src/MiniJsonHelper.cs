using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace MiniJsonLib
{
    /// <summary>
    /// Converters between the plain objects of Json and typed fields. A converter turns one JSON
    /// value into T; a serializer turns T back into a JSON value.
    /// </summary>
    public static class MiniJsonHelper
    {
        /// <summary>
        /// Sets value from dict[key]; a missing key leaves value as it is.
        /// </summary>
        public static void Deserialize<T>(this Dictionary<string, object> dict, ref T value, string key, Func<object, T> converter)
        {
            object obj;
            if (dict.TryGetValue(key, out obj))
            {
                value = converter(obj);
            }
        }

        public static T Deserialize<T>(this string json, Func<object, T> converter)
        {
            return converter(Json.Deserialize(json));
        }

        public static void Add<T, TResult>(this Dictionary<string, object> dict, string key, T value, Func<T, TResult> serializer)
        {
            dict.Add(key, serializer(value));
        }

        public static string Serialize(ISerializable obj)
        {
            return Json.Serialize(SerializeType(obj));
        }

        public static Dictionary<string, object> SerializeType<T>(T obj) where T : ISerializable
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            obj.Serialize(dict);
            return dict;
        }

        public static Func<List<T>, List<TResult>> SerializeList<T, TResult>(Func<T, TResult> itemSerializer)
        {
            return list => list.Select(itemSerializer).ToList();
        }

        public static int ConvertInt(object obj)
        {
            return Convert.ToInt32(obj, CultureInfo.InvariantCulture);
        }

        public static string ConvertString(object obj)
        {
            return (string)obj;
        }

        /// <summary>
        /// Takes a JSON bool, or a number where anything but 0 is true.
        /// </summary>
        public static bool ConvertBool(object obj)
        {
            return Convert.ToBoolean(obj, CultureInfo.InvariantCulture);
        }

        public static Func<object, T> ConvertEnum<T>(Func<int, T> fromInt)
        {
            return obj => fromInt(ConvertInt(obj));
        }

        public static T ConvertType<T>(object obj) where T : IDeserializable, new()
        {
            T value = new T();
            value.Deserialize((Dictionary<string, object>)obj);
            return value;
        }

        public static Func<object, List<T>> ConvertList<T>(Func<object, T> itemConverter)
        {
            return obj => ((List<object>)obj).Select(itemConverter).ToList();
        }

        /// <summary>
        /// Reads a JSON object whose keys are integers.
        /// </summary>
        public static Func<object, Dictionary<int, T>> ConvertDictionary<T>(Func<object, T> itemConverter)
        {
            return obj => ((Dictionary<string, object>)obj).ToDictionary(pair => int.Parse(pair.Key, CultureInfo.InvariantCulture), pair => itemConverter(pair.Value));
        }
    }
}
