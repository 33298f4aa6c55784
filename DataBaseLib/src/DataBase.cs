/*
 * Holds game data tables parsed from JSON text files and answers lookups by id, type or episode
 * index, plus digit-grouped number formatting. The constructor always loads the localized text,
 * dialog and puzzle tables and builds the mosaic table in memory. The episode and global constant
 * tables load only when loadAllTables is set or LoadOther is called later. Until then those
 * dictionaries stay null, so GetEpisode and GetGlobalConstant need that load first. Each loaded
 * record gets a back-reference to this instance, so it can resolve its id fields into other
 * tables.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CategoryTheoryLib;
using UtilsLib;

namespace DataBaseLib
{
    public class DataBase : ILocalizer
    {
        private readonly string Path;
        private readonly IResourceLoader ResourceLoader;

        public Dictionary<int, LocalizedTextTable> LocalizedTextTable;
        public Dictionary<int, EpisodeTable> EpisodeTable;
        public Dictionary<int, GlobalConstantTable> GlobalConstantTable;
        public Dictionary<int, DialogTable> DialogTable;
        public Dictionary<int, MosaicTable> MosaicTable;
        public Dictionary<int, PuzzleTable> PuzzleTable;

        /// <summary>
        /// Holds the enum's default value until SetNumberSplitterType is called, and
        /// GetLocalizedNumber switches on it.
        /// </summary>
        private NumberSplitterType NumberSplitterType;

        public DataBase(string path, IResourceLoader resourceLoader, bool loadAllTables)
        {
            Path = path;
            ResourceLoader = resourceLoader;

            LocalizedTextTable = Load<LocalizedTextTable>();
            DialogTable = Load<DialogTable>();
            PuzzleTable = Load<PuzzleTable>();
            MosaicTable = CreateMosaicTable();

            if (loadAllTables)
            {
                LoadOther(resourceLoader);
            }
        }

        private Dictionary<int, MosaicTable> CreateMosaicTable()
        {
            Dictionary<int, MosaicTable> mosaicTable = new Dictionary<int, MosaicTable>();
            // Keys follow episodeId * 10 + sublevelId, the same layout GetMosaicTable computes
            // from a level number, so both must change together.
            foreach (int episodeId in 14.Traverse())
            {
                foreach (int sublevelId in 10.Traverse())
                {
                    MosaicTable newTable = new MosaicTable();
                    newTable.Id = episodeId * 10 + sublevelId;
                    mosaicTable.Add(newTable.Id, newTable);
                }
            }
            return mosaicTable;
        }

        public void SetNumberSplitterType(NumberSplitterType numberSplitterType)
        {
            NumberSplitterType = numberSplitterType;
        }

        public void LoadOther(IResourceLoader resourceLoader)
        {
            EpisodeTable = Load<EpisodeTable>();
            GlobalConstantTable = Load<GlobalConstantTable>();
        }

        private Dictionary<int, T> Load<T>() where T : DataBaseTable, new()
        {
            // Path is used as a raw prefix, so it must end with its own separator; for example
            // "Data/" with DialogTable gives "Data/DialogTable.txt".
            string fileWithPath = Path + typeof(T).Name + ".txt";
            string text = ResourceLoader.ReadAllText(fileWithPath);
            // Parses the text as JSON and turns it into an id-keyed dictionary of T, with each
            // record built by the converter for T.
            Dictionary<int, T> records = MiniJsonLib.MiniJsonHelper.ConvertDictionary<T>(MiniJsonLib.MiniJsonHelper.ConvertType<T>)(MiniJsonLib.Json.Deserialize(text));
            foreach (KeyValuePair<int, T> kvp in records)
            {
                // Without this back-reference, record getters such as EpisodeTable.GetCaption
                // cannot reach the other tables.
                kvp.Value.DataBase = this;
            }
            return records;
        }

        public string GetLocalizedText(LocalizedTextType type)
        {
            // Linear scan, so if several entries share a type, the first in dictionary order wins.
            // A missing type yields a placeholder such as "(Text 5)" instead of throwing.
            LocalizedTextTable localizedTextTable = LocalizedTextTable.Values.FirstOrDefault(l => l.LocalizedTextType == type);
            if (localizedTextTable == null)
            {
                return $"(Text {(int)type})";
            }
            return localizedTextTable.GetText();
        }

        public GlobalConstantTable GetGlobalConstant(GlobalConstantType type)
        {
            // Unlike localized text, a missing constant type throws.
            GlobalConstantTable globalConstantTable = GlobalConstantTable.Values.FirstOrDefault(l => l.Type == type);
            if (globalConstantTable == null)
            {
                throw new System.Exception($"Can not find global constant with type '{type}'");
            }
            return globalConstantTable;
        }

        public EpisodeTable GetEpisode(Index1<EpisodeSet> levelIndex)
        {
            // Matches the record's Index field, not its dictionary key.
            EpisodeTable episodeTable = EpisodeTable.Values.FirstOrDefault(l => l.Index == levelIndex.Value);
            if (episodeTable == null)
            {
                throw new System.Exception($"Can not find level with index '{levelIndex}'");
            }
            return episodeTable;
        }

        public string GetLocalizedText(int localizedTextTableId)
        {
            if (!LocalizedTextTable.ContainsKey(localizedTextTableId))
            {
                throw new System.Exception($"There is no text with localizedTextTableId = {localizedTextTableId}");
            }
            return LocalizedTextTable[localizedTextTableId].GetText();
        }

        public MosaicTable GetMosaicTable(LevelNumber levelNumber)
        {
            // Both indexes are treated as one-based, so for example episode 3, sublevel 4 gives (3
            // - 1) * 10 + 4 - 1 = 23. A key outside the built table throws KeyNotFoundException.
            int mosaicTableId = (levelNumber.Episode.Value - 1) * 10 + levelNumber.Sublevel.Value - 1;
            return MosaicTable[mosaicTableId];
        }

        public string GetLocalizedNumber(int number)
        {
            // Any splitter value not listed here throws InvalidCastException.
            switch (NumberSplitterType)
            {
                case NumberSplitterType.None:
                    return number.ToString();
                case NumberSplitterType.Dot:
                    return GetNumberWithSplitter(number, '.');
                case NumberSplitterType.Space:
                    return GetNumberWithSplitter(number, ' ');
                case NumberSplitterType.Comma:
                    return GetNumberWithSplitter(number, ',');
                default:
                    throw new System.InvalidCastException();
            }
        }

        public string GetNumberWithSplitter(int number, char splitter)
        {
            string tail = string.Empty;
            // Peels off three digits at a time from the right. With 1234567 and ',' the remainders
            // are 567, then 234, leaving 1, so the result is "1,234,567". Numbers below 1000,
            // negatives included, skip the loop and print unchanged.
            while (number >= 1000)
            {
                int rem = number % 1000;
                number = number / 1000;
                tail = splitter + rem.Digit3() + tail;
            }
            tail = number.ToString() + tail;
            return tail;
        }
    }
}
