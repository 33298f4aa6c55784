/*
 * Reads, writes and merges XML lists of localized text entries, keyed by text id. LoadFromXml
 * turns each child of every localization element into an XmlRecord that holds a LocalizedTextTable
 * and a status. SaveToXml writes back all records, while ExportChangeset writes only those whose
 * status is not NoChange. ImportChangeset reads such a file and adds or overwrites entries,
 * marking them Imported. Written elements carry id, name and type, plus a status attribute only
 * when the status is not NoChange.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace DataBaseLib
{
    public static class LocalizationHelper
    {
        private const string LocalizationTag = "localization";
        private const string IdAttribute = "id";
        private const string NameAttribute = "name";
        private const string TypeAttribute = "type";
        private const string StatusAttribute = "status";
        private const string TextAttribute = "text";
        private const string TextTag = "text";

        public static LanguageController LanguageController = new LanguageController();

        /// <summary>
        /// NoChange is used when an element has no status attribute, and it is the only status left
        /// out on write.
        /// </summary>
        public enum Status
        {
            NoChange,
            New,
            Changed,
            Imported
        }

        public class XmlRecord
        {
            public Status Status;
            public LocalizedTextTable LocalizedTextTable;
        }

        public static Dictionary<int, XmlRecord> LoadFromXml(IResourceLoader resourceLoader, string filePath, DataBase dataBase)
        {
            var localizationDict = new Dictionary<int, XmlRecord>();
            var doc = new XmlDocument();
            // With no resolver, the document does not fetch external resources such as DTDs or
            // entities while loading.
            doc.XmlResolver = null;
            doc.LoadXml(resourceLoader.ReadAllText(filePath));
            // Every element named localization anywhere in the document is processed, not just the
            // root.
            XmlNodeList localizationRoot = doc.GetElementsByTagName(LocalizationTag);
            foreach (var child in localizationRoot)
            {
                var element = child as XmlElement;

                // Each child must be an element, because the cast yields null for comments or
                // processing instructions.
                foreach (var node in element)
                {
                    var record = LoadXmlRecord(node as XmlElement, dataBase);
                    // Add throws ArgumentException on a duplicate id, so ids must be unique across
                    // the whole file.
                    localizationDict.Add(record.LocalizedTextTable.Id, record);
                }
            }
            return localizationDict;
        }

        public static void SaveToXml(this Dictionary<int, XmlRecord> localizationDict, string filePath)
        {
            var doc = new XmlDocument();
            XmlElement localization = doc.CreateElement(LocalizationTag);
            doc.AppendChild(localization);

            foreach (XmlRecord record in localizationDict.Values)
            {
                CreateElem(doc, localization, record);
            }

            XmlWriterSettings settings = new XmlWriterSettings() { Indent = true };
            // Creating the writer from a path creates or overwrites that file, and disposing it
            // flushes the output.
            using (XmlWriter writer = XmlWriter.Create(filePath, settings))
            {
                doc.Save(writer);
            }
        }

        private static void CreateElem(XmlDocument doc, XmlNode rootNode, XmlRecord record)
        {
            var item = record.LocalizedTextTable;
            XmlElement text = doc.CreateElement(TextTag);
            rootNode.AppendChild(text);

            text.SetAttribute(IdAttribute, item.Id.ToString());
            text.SetAttribute(NameAttribute, item.Name);
            text.SetAttribute(TypeAttribute, ((int)item.LocalizedTextType).ToString());
            // Leaving NoChange implicit means a reload reads it back as NoChange.
            if (record.Status != Status.NoChange)
            {
                text.SetAttribute(StatusAttribute, record.Status.ToString());
            }
        }

        public static void ExportChangeset(this Dictionary<int, XmlRecord> localizationDict, string filePath)
        {
            var doc = new XmlDocument();
            XmlElement localization = doc.CreateElement(LocalizationTag);
            doc.AppendChild(localization);

            foreach (XmlRecord record in localizationDict.Values)
            {
                // Only changed, new or imported entries go into the changeset file.
                if (record.Status != Status.NoChange)
                {
                    CreateElem(doc, localization, record);
                }
            }

            XmlWriterSettings settings = new XmlWriterSettings() { Indent = true };
            using (XmlWriter writer = XmlWriter.Create(filePath, settings))
            {
                doc.Save(writer);
            }
        }

        /// <summary>
        /// Name is read back from the XML together with Id, type and status.
        /// </summary>
        private static XmlRecord LoadXmlRecord(XmlElement textNode, DataBase dataBase)
        {
            // Id and type must be integer text, or int.Parse throws.
            int id = int.Parse(textNode.GetAttribute(IdAttribute));
            LocalizedTextType localizedTextType = (LocalizedTextType)int.Parse(textNode.GetAttribute(TypeAttribute));
            Status status = Status.NoChange;
            string statusStr = textNode.GetAttribute(StatusAttribute);
            if (!string.IsNullOrEmpty(statusStr))
            {
                // Status names match without regard to case, so "changed" becomes Changed. An
                // unknown name throws.
                status = (Status)System.Enum.Parse(typeof(Status), statusStr, true);
            }
            var record = new XmlRecord
            {
                Status = status,
                LocalizedTextTable = new LocalizedTextTable
                {
                    DataBase = dataBase,
                    Id = id,
                    Name = textNode.GetAttribute(NameAttribute),
                    LocalizedTextType = localizedTextType
                }
            };
            return record;
        }

        public static void ImportChangeset(this Dictionary<int, XmlRecord> localizationDict, string filePath, DataBase dataBase)
        {
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            // Unlike LoadFromXml, this reads straight from the file system instead of through a
            // resource loader.
            doc.Load(filePath);
            XmlNodeList localizationRoot = doc.GetElementsByTagName(LocalizationTag);
            foreach (var child in localizationRoot)
            {
                var element = child as XmlElement;
                foreach (var node in element)
                {
                    var record = LoadXmlRecord(node as XmlElement, dataBase);
                    // The status is forced to Imported whatever the file says. The indexer
                    // replaces an existing id, whereas Add would throw.
                    record.Status = Status.Imported;
                    localizationDict[record.LocalizedTextTable.Id] = record;
                }
            }
        }
    }
}
