/*
 * Base record for database tables, holding the shared Id and Name. It fills them from JSON, from a
 * string dictionary or from an XML node result. Deserialize reads the two shared fields and then
 * calls DeserializeVirt so each subclass reads its own fields. The DataBase reference is assigned
 * afterwards by DataBase.Load.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DataBaseLib
{
    public abstract class DataBaseTable : MiniJsonLib.IDeserializable
    {
        public const string IdParam = "Id";
        public const string NameParam = "Name";
        public int Id;
        public string Name;
        
        public DataBase DataBase;

        protected DataBaseTable()
        {
        }

        public void Deserialize(Dictionary<string, object> dict)
        {
            MiniJsonLib.MiniJsonHelper.Deserialize<int>(dict, ref Id, IdParam, MiniJsonLib.MiniJsonHelper.ConvertInt);
            MiniJsonLib.MiniJsonHelper.Deserialize<string>(dict, ref Name, NameParam, MiniJsonLib.MiniJsonHelper.ConvertString);

            DeserializeVirt(dict);
        }

        public abstract void DeserializeVirt(Dictionary<string, object> dict);

        protected void WriteBase(Dictionary<string, string> dict)
        {
            dict.Add(IdParam, Id.ToString());
            dict.Add(NameParam, Name);
        }

        public void ReadBase(Dictionary<string, string> dict)
        {
            // Throws if either key is missing or if Id is not integer text.
            Id = int.Parse(dict[IdParam]);
            Name = dict[NameParam];
        }

        public void ReadXmlNodeResultBase(XmlNodeResult xmlNodeResult)
        {
            Id = xmlNodeResult.Id;
            Name = xmlNodeResult.Name;
        }
    }
}
