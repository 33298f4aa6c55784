/*
 * Declares the two record-loading contracts that XmlHelper drives: one reader fed an XmlNodeResult
 * tree, and one reader/writer working on a flat string dictionary.
 */
using System.Collections.Generic;

namespace DataBaseLib
{
	public interface IXmlNodeResultReader
	{
		void Read(XmlNodeResult xmlNodeResult);
	}

	public interface IXmlReaderWriter
	{
		void Read(Dictionary<string, string> dict);
		void Write(Dictionary<string, string> dict);
	}
}
