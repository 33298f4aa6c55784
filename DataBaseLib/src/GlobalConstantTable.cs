/*
 * Typed constant record whose value is kept as a string and parsed when asked for. It loads from
 * JSON through DeserializeVirt or from a string dictionary through Read. Write produces the
 * dictionary form Read expects, with the type stored as its integer value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MiniJsonLib;

namespace DataBaseLib
{
    public class GlobalConstantTable : DataBaseTable, IXmlReaderWriter
    {
        private const string TypeParam = "Type";
        private const string ValueParam = "Value";

        public GlobalConstantType Type;
        public string Value;

        public override void DeserializeVirt(Dictionary<string, object> dict)
        {
            MiniJsonHelper.Deserialize<GlobalConstantType>(dict, ref Type, TypeParam, MiniJsonHelper.ConvertEnum(i => (GlobalConstantType)i));
            MiniJsonHelper.Deserialize<string>(dict, ref Value, ValueParam, MiniJsonHelper.ConvertString);
        }

        public string GetString()
        {
            return Value;
        }

        public float GetFloat()
        {
            // Invariant culture makes "1.5" parse the same on systems whose locale uses a comma
            // decimal mark.
            return float.Parse(Value, CultureInfo.InvariantCulture);
        }

        public int GetInt()
        {
            return int.Parse(Value, CultureInfo.InvariantCulture);
        }

        public bool GetBool()
        {
            // Any nonzero integer counts as true. Text such as "true" throws, because it goes
            // through int.Parse.
            return GetInt() != 0;
        }

        public void Read(Dictionary<string, string> dict)
        {
            ReadBase(dict);
            Type = (GlobalConstantType)int.Parse(dict[TypeParam]);
            Value = dict[ValueParam];
        }

        public void Write(Dictionary<string, string> dict)
        {
            WriteBase(dict);
            dict.Add(TypeParam, ((int)Type).ToString());
            dict.Add(ValueParam, Value);
        }
    }
}
