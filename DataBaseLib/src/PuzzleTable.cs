/*
 * Holds one puzzle's settings as a table record: its kind, its grid size, several per-kind counts
 * and a flag. DeserializeVirt fills it from a JSON-derived dictionary, while Read and Write
 * exchange it with XmlHelper as a flat dictionary of strings, with the base fields handled first.
 * Every value, the enum and the flag included, travels as an integer string, so the enum's numeric
 * codes and the 0/1 flag encoding must stay stable for saved files to read back.
 */
using System.Collections.Generic;
using System.Globalization;
using MiniJsonLib;

namespace DataBaseLib
{
	public class PuzzleTable : DataBaseTable, IXmlReaderWriter
	{
		private const string PuzzleTypeParam = "PuzzleType";
		private const string RowParam = "Row";
		private const string ColumnParam = "Column";
		private const string Puzzle2ImageCountParam = "Puzzle2ImageCount";
		private const string Puzzle2MatchCountParam = "Puzzle2MatchCount";
		private const string Puzzle4HoleCountParam = "Puzzle4HoleCount";
		private const string Puzzle11FullParam = "Puzzle11Full";

		public PuzzleType PuzzleType;
		public int Row;
		public int Column;
		public int Puzzle2ImageCount;
		public int Puzzle2MatchCount;
		public int Puzzle4HoleCount;
		public bool Puzzle11Full;


		public PuzzleTable()
		{
		}

		public override void DeserializeVirt(Dictionary<string, object> dict)
		{
			MiniJsonHelper.Deserialize(dict, ref this.PuzzleType, PuzzleTypeParam, MiniJsonHelper.ConvertEnum<PuzzleType>(i => (PuzzleType)i));			
			MiniJsonHelper.Deserialize(dict, ref Row, RowParam, MiniJsonHelper.ConvertInt);			
			MiniJsonHelper.Deserialize(dict, ref Column, ColumnParam, MiniJsonHelper.ConvertInt);			
			MiniJsonHelper.Deserialize(dict, ref Puzzle2ImageCount, Puzzle2ImageCountParam, MiniJsonHelper.ConvertInt);			
			MiniJsonHelper.Deserialize(dict, ref Puzzle2MatchCount, Puzzle2MatchCountParam, MiniJsonHelper.ConvertInt);			
			MiniJsonHelper.Deserialize(dict, ref Puzzle4HoleCount, Puzzle4HoleCountParam, MiniJsonHelper.ConvertInt);			
			MiniJsonHelper.Deserialize(dict, ref Puzzle11Full, Puzzle11FullParam, MiniJsonHelper.ConvertBool);			
		}

		private static int GetInt(Dictionary<string, string> dict, string param)
		{
			// Every key is required: a missing key throws KeyNotFoundException and a non-integer
			// value throws FormatException, with parsing independent of the machine's culture.
			return int.Parse(dict[param], CultureInfo.InvariantCulture);
		}

		private static void SetInt(Dictionary<string, string> dict, string param, int value)
		{
			dict.Add(param, value.ToString());
		}

		public void Read(Dictionary<string, string> dict)
		{
			ReadBase(dict);

			// The cast accepts any integer, including values that match no PuzzleType member.
			this.PuzzleType = (PuzzleType)GetInt(dict, PuzzleTypeParam);
			Row = GetInt(dict, RowParam);
			Column = GetInt(dict, ColumnParam);
			Puzzle2ImageCount = GetInt(dict, Puzzle2ImageCountParam);
			Puzzle2MatchCount = GetInt(dict, Puzzle2MatchCountParam);
			Puzzle4HoleCount = GetInt(dict, Puzzle4HoleCountParam);

			// Any non-zero integer reads as true; for example "2" gives true, and a later Write
			// saves it as "1".
			Puzzle11Full = GetInt(dict, Puzzle11FullParam) != 0;
		}

		public void Write(Dictionary<string, string> dict)
		{
			WriteBase(dict);
			SetInt(dict, PuzzleTypeParam, (int)PuzzleType);
			SetInt(dict, RowParam, Row);
			SetInt(dict, ColumnParam, Column);
			SetInt(dict, Puzzle2ImageCountParam, Puzzle2ImageCount);
			SetInt(dict, Puzzle2MatchCountParam, Puzzle2MatchCount);
			SetInt(dict, Puzzle4HoleCountParam, Puzzle4HoleCount);
			// True is written as 1 and false as 0, which matches the != 0 test in Read.
			SetInt(dict, Puzzle11FullParam, Puzzle11Full ? 1 : 0);
		}
	}
}
