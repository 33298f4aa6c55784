/*
 * Holds an English source text and its translation as one table record. DeserializeVirt loads it
 * from JSON, and Read and Write exchange it with XmlHelper as a flat string dictionary, with the
 * base fields handled first.
 */
using System.Collections.Generic;
using MiniJsonLib;

namespace DataBaseLib
{
	public class MosaicTable : DataBaseTable, IXmlReaderWriter
	{
		private const string EnTextParam = "EnText";
		private const string TranslateTextParam = "TranslateText";

		public string EnText;
		public string TranslateText;


		public MosaicTable()
		{
		}

		public override void DeserializeVirt(Dictionary<string, object> dict)
		{
			MiniJsonHelper.Deserialize(dict, ref EnText, EnTextParam, MiniJsonHelper.ConvertString);			
			MiniJsonHelper.Deserialize(dict, ref TranslateText, TranslateTextParam, MiniJsonHelper.ConvertString);			
		}

		public string GetText()
		{
			return this.TranslateText == null ? "(empty)" : this.TranslateText;
		}

		public void Read(Dictionary<string, string> dict)
		{
			ReadBase(dict);

			// Both keys are required here, unlike in LocalizedTextTable; a missing one throws
			// KeyNotFoundException.
			EnText = dict[EnTextParam];
			TranslateText = dict[TranslateTextParam];
		}

		public void Write(Dictionary<string, string> dict)
		{
			WriteBase(dict);
			dict.Add(EnTextParam, this.EnText);
			dict.Add(TranslateTextParam, this.TranslateText);
		}
	}
}
