/*
 * Holds one colour per palette slot; the colours are loaded from a text file at construction and
 * the whole file is written back on every SetColor. Each line holds the slot token with its index,
 * then red, green and blue as invariant-culture floats; alpha is not stored and is set to 1 on
 * load.
 */
using CategoryTheoryLib;
using DataBaseLib;
using UnityEngine;
using System.IO;
using UtilsLib;

namespace StateMachineDataLib
{
	public class PaletteData
	{
		private const string PaletteSlotToken = "paletteSlot";
		public const string PaletteFileName = "palette.txt";

		private readonly IResourceLoader ResourceLoader;
		readonly Array1<PaletteSlot, Color> Color;
		readonly string Path;

		public PaletteData(IResourceLoader resourceLoader, string path)
		{
			ResourceLoader = resourceLoader;
			Color = new Array1<PaletteSlot, Color>(new PaletteSlot());
			Path = path;
			Load();
		}

		public Color GetColor(Index1<PaletteSlot> index1)
		{
			return Color.Get (index1);
		}

		public void SetColor(Index1<PaletteSlot> index1, Color color)
		{
			Color.Set (index1, color);
			// A single colour change rewrites the entire file.
			Save ();
		}

		void Load()
		{
			string content = ResourceLoader.ReadAllText (Path);
			StringParser stringParser = new StringParser (content);
			// The file must list every slot in traversal order; a token that doesn't match makes
			// ReadString throw.
			foreach (Index1<PaletteSlot> index in Color.TraverseIndex()) {
				stringParser.ReadString (string.Format("{0}{1}", PaletteSlotToken, index));
				float r = stringParser.ReadFloat ();
				float g = stringParser.ReadFloat ();
				float b = stringParser.ReadFloat ();
				Color.Set (index, new Color (r, g, b, 1f));
			}
		}

		public void Save()
		{
			// Invariant culture writes '.' as the decimal point, which matches the invariant
			// parsing in ReadFloat.
			StringWriter stringWriter = new StringWriter (System.Globalization.CultureInfo.InvariantCulture);
			foreach(ObjectSetIndexPair<Index1<PaletteSlot>, Color> colorIndex in Color.TraverseWithSetIndex()) {
				stringWriter.WriteLine ("{0}{1} {2} {3} {4}",
					PaletteSlotToken, colorIndex.Index, colorIndex.Object.r, colorIndex.Object.g, colorIndex.Object.b);
			}
			stringWriter.Close ();
			ResourceLoader.WriteAllText (Path, stringWriter.ToString ());
		}
	}
}
