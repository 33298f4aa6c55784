/*
 * Holds one localized string record and moves it between two formats: a JSON-derived object
 * dictionary through DeserializeVirt, and a flat string dictionary through Read and Write, which
 * XmlHelper turns into XML. Read and Write call the base-class helpers first, so the shared record
 * fields travel with the texts.
 */
using System.Collections.Generic;
using MiniJsonLib;

namespace DataBaseLib
{
	public class LocalizedTextTable : DataBaseTable, IXmlReaderWriter
	{
		private const string RuTextParam = "RuText";
		private const string TranslateTextParam = "TranslateText";

		public LocalizedTextType LocalizedTextType;

		public string RuText;
		public string TranslateText;

		public LocalizedTextTable()
		{
		}

		public override void DeserializeVirt(Dictionary<string, object> dict)
		{
			MiniJsonHelper.Deserialize(dict, ref this.LocalizedTextType, "LocalizedTextType", MiniJsonHelper.ConvertEnum<LocalizedTextType>(i => (LocalizedTextType)i));
			MiniJsonHelper.Deserialize(dict, ref RuText, RuTextParam, MiniJsonHelper.ConvertString);			
			MiniJsonHelper.Deserialize(dict, ref TranslateText, TranslateTextParam, MiniJsonHelper.ConvertString);			
		}

		public string GetText()
		{
			// Returns the literal "(empty)" only when no translation was loaded; an empty string
			// comes back as is.
			return this.TranslateText == null ? "(empty)" : this.TranslateText;
		}

		public void Read(Dictionary<string, string> dict)
		{
			ReadBase(dict);

			// RuText is optional and falls back to empty, while TranslateText is required and
			// throws KeyNotFoundException when the key is absent.
			RuText = dict.ContainsKey(RuTextParam) ? dict[RuTextParam] : string.Empty;
			TranslateText = dict[TranslateTextParam];
		}

		public void Write(Dictionary<string, string> dict)
		{
			WriteBase(dict);
			dict.Add(RuTextParam, this.RuText);
			dict.Add(TranslateTextParam, this.TranslateText);
		}
	}
}
