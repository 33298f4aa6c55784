/*
 * Loads and stores level files through an IResourceLoader: a list file names each level, and each
 * level file holds a caption, the grid size, the colour-slot mapping and a tab-separated cell
 * grid. LevelDictionary maps each LevelNumber to its LevelPair, while LevelList keeps the order
 * used when saving. Create, Rename, Remove, Move and Swap change only memory; Save rewrites the
 * list file and every level file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using DataBaseLib;
using CategoryTheoryLib;
using UnityEngine;
using UtilsLib;

namespace StateMachineDataLib
{
	public class LevelDataBase
	{
		const string LevelListFileName = "LevelList.txt";
		const string LevelExtension = ".txt";

		const string CaptionToken = "caption";
		const string RowToken = "row";
		const string ColumnToken = "column";
		const string ColorToken = "color";

		private readonly IResourceLoader ResourceLoader;
		/// <summary>
		/// Every entry must be a key of LevelDictionary, because SaveLevelList looks each one up by
		/// indexer.
		/// </summary>
		public List<LevelNumber> LevelList = new List<LevelNumber>();
		readonly Dictionary<LevelNumber, LevelPair> LevelDictionary = new Dictionary<LevelNumber, LevelPair> ();
		/// <summary>
		/// Prefix joined directly to file names, so it has to end with its own separator.
		/// </summary>
		readonly string Path;

		public LevelDataBase(IResourceLoader resourceLoader, string path)
		{
			ResourceLoader = resourceLoader;
			Path = path;
			Load ();
		}

		void Load()
		{
			LevelDictionary.Clear ();
			List<string> levelList = LoadLevelList (Path + LevelListFileName);
			foreach (string name in levelList) {
				LevelData levelData = LoadLevel(Path + name + LevelExtension);
				LevelNumber levelNumber = NameToLevelNumber (name);
				// Dictionary.Add throws if two listed names give a level number that is already a
				// key.
				LevelDictionary.Add (levelNumber, new LevelPair (levelNumber, name, levelData));
			}
			LevelList = LevelDictionary.Values.Select (p => p.LevelNumber).ToList ();
		}

		public void Save()
		{
			// Writes the list first, then a file for every dictionary entry, changed or not; each
			// SaveLevel call also resets that level's ExistChanges.
			SaveLevelList (Path + LevelListFileName);
			foreach (KeyValuePair<LevelNumber, LevelPair> pair in LevelDictionary) {
				SaveLevel (Path + pair.Value.LevelName + LevelExtension, pair.Value.LevelData);
			}
			Debug.Log ("SAVED");
		}

		List<string> LoadLevelList(string path)
		{
			string content = ResourceLoader.ReadAllText(path);
			StringParser stringParser = new StringParser (content);
			List<string> levelList = new List<string> ();
			// Each whitespace-separated token is one level name, so a name can't contain spaces.
			while (!stringParser.EndOfFile()) {
				string level = stringParser.ReadString ();
				levelList.Add (level);
			}
			return levelList;
		}

		public void SaveLevelList(string file)
		{
			string content = string.Empty;
			foreach (LevelNumber levelNumber in LevelList) {
				// One name per line in LevelList order; Rename keeps LevelName in step with the
				// number.
				content += LevelDictionary [levelNumber].LevelName + "\n";
			}
			ResourceLoader.WriteAllText (file, content);
		}

		void SaveLevel(string file, LevelData levelData)
		{
			StringWriter stringWriter = new StringWriter ();
			stringWriter.WriteLine ("{0} {1}", CaptionToken, levelData.Caption);
			stringWriter.WriteLine ("{0} {1}", RowToken, levelData.LevelGrid.RowCount);
			stringWriter.WriteLine ("{0} {1}", ColumnToken, levelData.LevelGrid.ColumnCount);
			stringWriter.WriteLine ();
			// The colour token is followed directly by the slot's text form, which is the same
			// token LoadLevel checks for.
			foreach (Index1<LevelColorSlot> colorSlot in SetInfoHelper.LevelColorSlot) {
				stringWriter.WriteLine ("{0}{1} {2}", ColorToken, colorSlot, levelData.ColorCrystalArray.Get (colorSlot));
			}
			stringWriter.WriteLine ();
			foreach (Index1<LevelRow> row in levelData.LevelGrid.LevelRow) {
				foreach (Index1<LevelColumn> column in levelData.LevelGrid.LevelColumn) {
					Index2<LevelGrid> gridIndex = levelData.LevelGrid.GetIndex (row, column);
					// Empty cells are written as '.', and other cells as their colour index; each
					// cell ends with a tab and each grid row ends its line.
					if (GameplayHelper.IsEmptyColor (levelData.CellColor.Get (gridIndex))) {
						stringWriter.Write (".\t");
					}
					else {
						stringWriter.Write ("{0}\t", levelData.CellColor.Get (gridIndex));
					}
				}
				stringWriter.WriteLine ();
			}
			levelData.ExistChanges = false;
			stringWriter.Close();
			ResourceLoader.WriteAllText (file, stringWriter.ToString());
		}

		LevelData LoadLevel(string path)
		{
			string content = ResourceLoader.ReadAllText(path);
			StringParser stringParser = new StringParser (content);

			// Caption used when the file has no caption line.
			string leveltitle = ".";
			if (stringParser.TryReadString (CaptionToken)) {
				List<string> captionWords = new List<string> ();
				// A caption may span several tokens: everything up to the row keyword is rejoined
				// with single spaces, e.g. 'caption Big  Red row' gives 'Big Red'. A successful
				// TryReadString also consumes 'row', so the row count comes next.
				while (!stringParser.TryReadString (RowToken)) {
					captionWords.Add (stringParser.ReadString ());
				}
				leveltitle = string.Join (" ", captionWords.ToArray ());
			}
			else {
				// Without a caption, the row keyword must come first or ReadString(pattern)
				// throws.
				stringParser.ReadString (RowToken);
			}
			int rowCount = stringParser.ReadInt ();
			stringParser.ReadString (ColumnToken);
			int columnCount = stringParser.ReadInt ();
			LevelData levelData = new LevelData (rowCount, columnCount);

			levelData.Caption = leveltitle;

			// Colour lines must appear in the same slot order that SaveLevel writes; each token is
			// checked against the expected one.
			foreach (Index1<LevelColorSlot> colorSlot in SetInfoHelper.LevelColorSlot) {
				stringParser.ReadString (ColorToken + colorSlot.ToString());
				Index1<PaletteSlot> crystalSlot = stringParser.ReadIndex<PaletteSlot> ();
				levelData.ColorCrystalArray.Set (colorSlot, crystalSlot);
			}
			foreach (Index1<LevelRow> row in levelData.LevelGrid.LevelRow) {
				foreach (Index1<LevelColumn> column in levelData.LevelGrid.LevelColumn) {
					Index2<LevelGrid> gridIndex = levelData.LevelGrid.GetIndex (row, column);
					// Cells are read row by row as whitespace tokens, so tabs and line breaks are
					// treated alike and the layout of lines is never checked.
					string strIndex = stringParser.ReadString ();
					// Any token that starts with '.' means an empty cell; any other token must
					// parse as an int, or int.Parse throws.
					if (strIndex [0] == '.') {
						levelData.CellColor.Set (gridIndex, LevelColorSlot.EmptyColor ());
					}
					else {
						int index = int.Parse (strIndex);
						levelData.CellColor.Set (gridIndex, new Index1<LevelColorSlot>(index));
					}
				}
			}
			// Colour usage is derived from the cells, so it runs only after the grid is filled.
			levelData.RecalculateColorUsage ();
			return levelData;
		}

		/// <summary>
		/// Creates a blank level with 15 rows and 20 columns, marks it changed and names it
		/// level_{Episode}_{Sublevel}; Add throws if the number already exists.
		/// </summary>
		public LevelPair Create(LevelNumber levelNumber)
		{
			string levelName = GetName (levelNumber);
			LevelData levelData = new LevelData (15, 20);
			levelData.ExistChanges = true;
			LevelPair levelPair = new LevelPair (levelNumber, levelName, levelData);
			LevelDictionary.Add (levelNumber, levelPair);
			LevelList.Add (levelNumber);
			return levelPair;
		}

		/// <summary>
		/// Matches by reference to the LevelData instance and throws a bare Exception when no pair
		/// holds it.
		/// </summary>
		public LevelNumber GetLevelNumber(LevelData levelData)
		{
			foreach (KeyValuePair<LevelNumber, LevelPair> pair in LevelDictionary) {
				if (pair.Value.LevelData == levelData) {
					return pair.Key;
				}
			}
			throw new Exception ();
		}

		/// <summary>
		/// Linear scan using LevelNumber.IsEqual rather than a dictionary key lookup; Get works the
		/// same way.
		/// </summary>
		public bool Exist(LevelNumber levelNumber)
		{
			foreach (KeyValuePair<LevelNumber, LevelPair> pair in LevelDictionary) {
				if (pair.Key.IsEqual(levelNumber)) {
					return true;
				}
			}
			return false;
		}

		public LevelPair Get(LevelNumber levelNumber)
		{
			foreach (KeyValuePair<LevelNumber, LevelPair> pair in LevelDictionary) {
				if (pair.Key.IsEqual(levelNumber)) {
					return pair.Value;
				}
			}
			throw new Exception (string.Format("There is no level with number {0} {1}", levelNumber.Episode, levelNumber.Sublevel));
		}

		static string GetName(LevelNumber levelNumber)
		{
			return string.Format ("level_{0}_{1}", levelNumber.Episode, levelNumber.Sublevel);
		}

		/// <summary>
		/// Parses the text between the first and second underscores and the text after the second
		/// one; e.g. 'level_3_12' gives pos 5 and pos1 7, so the episode is '3' and the sublevel
		/// '12'. Any text before the first underscore is ignored.
		/// </summary>
		public static LevelNumber NameToLevelNumber(string name)
		{
			int pos = name.IndexOf ('_');
			int pos1 = name.IndexOf ('_', pos + 1);
			string episodeName = name.Substring (pos + 1, pos1 - pos - 1);
			string sublevelName = name.Substring (pos1 + 1);
			return new LevelNumber (new Index1<EpisodeSet> (int.Parse (episodeName)), new Index1<SublevelSet> (int.Parse (sublevelName)));
		}

		/// <summary>
		/// Does nothing when the new name gives the same number or one that is already in use.
		/// Otherwise it re-keys the dictionary, replaces the number at the same LevelList position
		/// so the order is kept, and stores the new name for the next Save.
		/// </summary>
		public void Rename(LevelNumber levelNumber, string name)
		{
			LevelNumber newLevelNumber = NameToLevelNumber (name);
			LevelPair pair = LevelDictionary [levelNumber];
			if (levelNumber.NotEqual(newLevelNumber) && !Exist (newLevelNumber)) {
				pair.LevelNumber = newLevelNumber;
				LevelDictionary.Remove (levelNumber);
				LevelDictionary.Add (newLevelNumber, pair);
				int index = LevelList.IndexOf (levelNumber);
				LevelList [index] = newLevelNumber;
				pair.LevelName = name;
			}
		}

		/// <summary>
		/// Removes the level from memory only; Save writes only the remaining levels and deletes no
		/// file.
		/// </summary>
		public void Remove(LevelNumber levelNumber)
		{
			LevelDictionary.Remove (levelNumber);
			LevelList.Remove (levelNumber);
		}

		/// <summary>
		/// Swaps the level with the one delta places away in LevelList and ignores targets outside
		/// the list, e.g. [A,B,C] with Move(C,-1) becomes [A,C,B].
		/// </summary>
		public void Move(LevelNumber levelNumber1, int delta)
		{
			int index1 = LevelList.IndexOf (levelNumber1);
			int index2 = index1 + delta;
			if (index2 >= 0 && index2 < LevelList.Count) {
				LevelNumber levelNumber2 = LevelList [index2];
				LevelList [index2] = levelNumber1;
				LevelList [index1] = levelNumber2;
			}
		}

		/// <summary>
		/// Exchanges only the LevelData; numbers, names and list positions stay where they are, so
		/// the contents trade places while the file names stay fixed.
		/// </summary>
		public void Swap(LevelNumber levelNumber1, LevelNumber levelNumber2)
		{
			LevelPair pair1 = Get (levelNumber1);
			LevelPair pair2 = Get (levelNumber2);

			var temp = pair1.LevelData;
			pair1.LevelData = pair2.LevelData;
			pair2.LevelData = temp;
		}
	}
}
