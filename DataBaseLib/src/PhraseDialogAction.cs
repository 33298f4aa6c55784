/*
 * Reads one spoken dialog line from an XmlNodeResult. The speaker and the screen side arrive as
 * lowercase strings that two static switch methods map to enums, and the texts are kept as raw
 * strings. Pers, TranslateText and Direction are required: Get throws when one is missing, and an
 * unknown name throws from its converter.
 */
using System;

namespace DataBaseLib
{
	public class PhraseDialogAction : DialogAction, IXmlNodeResultReader
	{
		public const string TagName = "Phrase";

		private const string PersParam = "Pers";
		private const string RuTextParam = "RuText";
		private const string TranslateTextParam = "TranslateText";
		private const string DirectionParam = "Direction";

		public DialogPersType Pers;

		public string RuText;
		public string TranslateText;

		public DialogDirectionType Direction;

		public void Read(XmlNodeResult xmlNodeResult)
		{
			Pers = ConvertDialogPersType(xmlNodeResult.Get(PersParam).ValueString);
			// RuText is optional and defaults to empty; Exist is checked first because Get would
			// throw on a missing key.
			RuText = xmlNodeResult.Exist(RuTextParam) ? xmlNodeResult.Get(RuTextParam).ValueString : string.Empty;
			TranslateText = xmlNodeResult.Get(TranslateTextParam).ValueString;
			Direction = ConvertDialogDirectionType(xmlNodeResult.Get(DirectionParam).ValueString);
		}

		public static DialogDirectionType ConvertDialogDirectionType(string value)
		{
			// Matching is exact and case-sensitive, so "Left" or "LEFT" reaches the throw below.
			switch (value)
			{
				case "left":
					return DialogDirectionType.Left;
				case "right":
					return DialogDirectionType.Right;
				case "center":
					return DialogDirectionType.Center;
			}

			throw new Exception();
		}

		public static DialogPersType ConvertDialogPersType(string value)
		{
			switch (value)
			{
				case "dwarf":
					return DialogPersType.Dwarf;
				case "dwarf_center":
					return DialogPersType.DwarfCenter;
				case "cat_no_glasses":
					return DialogPersType.CatNoGlasses;
				case "cat_glasses":
					return DialogPersType.CatGlasses;
				case "wizard":
					return DialogPersType.Wizard;
				case "fairy":
					return DialogPersType.Fairy;
				case "fairy_center":
					return DialogPersType.FairyCenter;
				case "scroll":
					return DialogPersType.Scroll;
				case "dwarf_hypno":
					return DialogPersType.DwarfHypno;
				case "fairy_hypno":
					return DialogPersType.FairyHypno;
				case "wizard_hypno":
					return DialogPersType.WizardHypno;
				case "sloth":
					return DialogPersType.Sloth;
				case "panther":
					return DialogPersType.Panther;
				case "hare":
					return DialogPersType.Hare;
				case "squirrel":
					return DialogPersType.Squirrel;
			}
			// The exception message carries the unmatched name, which identifies the bad input.
			throw new Exception(value);
		}
	}
}
