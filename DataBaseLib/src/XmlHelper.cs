/*
 * Moves dictionaries of table records to and from XML text. SaveToXml writes each record's flat
 * key/value pairs as child elements under one root, and LoadFromXml reads such files back into
 * records looked up by their id attribute. The LoadFromXmlNode pair instead turns each record
 * element into an XmlNodeResult tree, merging attributes and child elements, and passes that tree
 * to the record's Read. Loading never adds records; it only overwrites the fields of records that
 * already exist in the dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace DataBaseLib
{
	public static class XmlHelper
	{
		private const string IdAttribute = "id";
		private const string NameAttribute = "name";
		private const string ValueAttribute = "value";

		public static void SaveToXml<T>(this Dictionary<int, T> dict, string tag, string elemTag, IResourceLoader resourceLoader, string filePath)
			where T : DataBaseTable, IXmlReaderWriter
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement(tag);
			doc.AppendChild(root);

			Dictionary<string, string> tempDict = new Dictionary<string, string>();
			// A single scratch dictionary is reused and cleared after each record, because Write
			// adds keys and a second Add of the same key would throw.
			foreach (T record in dict.Values)
			{
				CreateElem(doc, root, elemTag, record, tempDict);
				tempDict.Clear();
			}

			var settings = new XmlWriterSettings { Indent = true };
			using (StringWriter textWriter = new StringWriter())
			{
				using (XmlWriter xmlWriter = XmlWriter.Create(textWriter, settings))
				{
					doc.WriteTo(xmlWriter);
					xmlWriter.Flush();
					// The text is read from the StringWriter after Flush, so buffered output is
					// included before it is written to the file.
					string text = textWriter.GetStringBuilder().ToString();

					resourceLoader.WriteAllText(filePath, text);
				}
			}
		}

		private static void CreateElem<T>(XmlDocument doc, XmlNode rootNode, string tag, T record, Dictionary<string, string> tempDict)
			where T : DataBaseTable, IXmlReaderWriter
		{
			record.Write(tempDict);

			XmlElement xmlElement = doc.CreateElement(tag);
			rootNode.AppendChild(xmlElement);

			// Id and Name are stored as attributes, so the loop below skips the "Id" and "Name"
			// keys if Write produced them.
			xmlElement.SetAttribute(IdAttribute, record.Id.ToString());
			xmlElement.SetAttribute(NameAttribute, record.Name);

			foreach (KeyValuePair<string, string> pair in tempDict)
			{
				if (pair.Key == "Id" || pair.Key == "Name")
				{
					continue;
				}

				// Each remaining key becomes an element name, so keys must be valid XML names; the
				// value goes into the element's value attribute, for example <Row value="3"/>.
				XmlElement e = doc.CreateElement(pair.Key);
				e.SetAttribute(ValueAttribute, pair.Value.ToString());

				xmlElement.AppendChild(e);
			}
		}

		public static void LoadFromXml<T>(this Dictionary<int, T> dict, string content)
			where T : DataBaseTable, IXmlReaderWriter
		{
			XmlDocument doc = new XmlDocument();
			// A null resolver stops the loader from fetching external resources, such as DTDs,
			// that the content references.
			doc.XmlResolver = null;
			doc.LoadXml(content);
			Dictionary<string, string> tempDict = new Dictionary<string, string>();

			// Only the direct child elements of the document element are treated as records; the
			// type checks skip comments, whitespace and the declaration.
			foreach (XmlNode n in doc)
			{
				if (n is XmlElement)
				{
					foreach (XmlNode t in n as XmlElement)
					{
						if (t is XmlElement)
						{
							int id = 0;
							LoadRecord(t as XmlElement, tempDict, out id);

							// No record is created here; an id missing from the dictionary stops
							// the whole load with an exception.
							if (!dict.ContainsKey(id))
							{
								throw new Exception("There is no record with id " + id);
							}
							
							try
							{
								// A failure inside Read is wrapped with the record type name in
								// Data, and the original exception is kept as InnerException.
								dict[id].Read(tempDict);
							}
							catch (Exception e)
							{
								Exception outException = new Exception("Try Read() of type IXmlReaderWriter", e);
								outException.Data.Add("Type", typeof(T).Name);
								throw outException;
							}
						}
					}
				}
			}
		}

		private static void LoadRecord(XmlElement xmlElement, Dictionary<string, string> tempDict, out int id)
		{
			tempDict.Clear();

			string idValue = xmlElement.GetAttribute(IdAttribute);
			if (idValue == null)
			{
				throw new Exception("idValue == null");
			}

			id = int.Parse(xmlElement.GetAttribute(IdAttribute));

			try
			{
				// The id and name go into the scratch dictionary under "Id" and "Name", so Read
				// receives them together with the child values.
				tempDict.Add("Id", id.ToString());
				tempDict.Add("Name", xmlElement.GetAttribute(NameAttribute));

				foreach (XmlNode x in xmlElement)
				{
					if (x is XmlElement)
					{
						string xName = (x as XmlElement).Name;
						string xValue = (x as XmlElement).GetAttribute(ValueAttribute);

						// A repeated child element name makes Add throw, and the catch below
						// rethrows with the record id in the message.
						tempDict.Add(xName, xValue);
					}
				}
			}
			catch (Exception e)
			{
				// Only the text of the caught exception survives, as part of the new message; it
				// is not kept as InnerException.
				throw new Exception(string.Format("Id = {0}. Exception: {1}", id, e));
			}
		}

		public static void LoadFromXmlNode<T>(this Dictionary<int, T> dict, IResourceLoader resourceLoader, string filePath)
			where T : DataBaseTable, IXmlNodeResultReader
		{
			// Reads the whole file through the loader, then hands the text to the string overload.
			LoadFromXmlNode(dict, resourceLoader.ReadAllText(filePath));
		}

		public static void LoadFromXmlNode<T>(this Dictionary<int, T> dict, string content)
			where T : DataBaseTable, IXmlNodeResultReader
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(content);

			foreach (XmlNode n in doc)
			{
				if (n is XmlElement)
				{
					foreach (XmlNode t in n as XmlElement)
					{
						if (t is XmlElement)
						{							
							// Each record element becomes a full XmlNodeResult tree; its id comes
							// from the id attribute, or is 0 when that attribute is absent.
							XmlNodeResult valueLoad = LoadRecord(t as XmlElement);						
							int id = valueLoad.Id;

							if (!dict.ContainsKey(id))
							{
								throw new Exception(string.Format("There is no table with id {0}. Type {1}", id, typeof(T).Name));
							}

							try
							{
								dict[id].Read(valueLoad);
							}
							catch (Exception e)
							{								
								Exception outException = new Exception("Try IXmlNodeResultReader.Read()", e);
								outException.Data.Add("Type", typeof(T).Name);
								// The wrapper carries both the type name and the id in Data, under
								// the keys "Type" and "id".
								outException.Data.Add(IdAttribute, id);
								throw outException;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Converts an element recursively. The value, id and name attributes fill the node's own
		/// fields, every other attribute becomes a leaf child named after it, and every child
		/// element becomes a nested node, with attributes added first. For example, &lt;Phrase
		/// Pers="dwarf"&gt;&lt;TranslateText value="Hi"/&gt;&lt;/Phrase&gt; yields the children
		/// Pers (value "dwarf") and TranslateText (value "Hi"), and both are readable through
		/// Get(name).ValueString.
		/// </summary>
		private static XmlNodeResult LoadRecord(XmlElement xmlElement)
		{
			if (xmlElement == null)
			{
				throw new Exception("xmlElement == null");
			}

			var xmlNodeResult = new XmlNodeResult();

			if (xmlElement.HasAttribute(ValueAttribute))
			{
				xmlNodeResult.SetValue(xmlElement.GetAttribute(ValueAttribute));
			}

			if (xmlElement.HasAttribute(IdAttribute))
			{
				// A non-integer id attribute throws FormatException here, before the record is
				// looked up.
				xmlNodeResult.SetId(int.Parse(xmlElement.GetAttribute(IdAttribute)));
			}

			if (xmlElement.HasAttribute(NameAttribute))
			{
				xmlNodeResult.SetName(xmlElement.GetAttribute(NameAttribute));
			}

			foreach (XmlAttribute attribute in xmlElement.Attributes)
			{
				XmlAttribute a = attribute as XmlAttribute;
				if (a.Name == ValueAttribute || a.Name == IdAttribute || a.Name == NameAttribute)
				{
					continue;
				}

				var subValue = new XmlNodeResult(a.Value);
				xmlNodeResult.Add(a.Name, subValue);
			}


			foreach (XmlNode subXmlNode in xmlElement)
			{
				if (subXmlNode is XmlElement)
				{
					var subXml = subXmlNode as XmlElement;
					string subXmlNodeName = subXml.Name;
					var subValue = LoadRecord(subXml);

					// An attribute and a child element with the same name both stay in the list;
					// Get returns the attribute's entry because attributes are added first.
					xmlNodeResult.Add(subXmlNodeName, subValue);
				}
			}


			return xmlNodeResult;
		}
	}
}
