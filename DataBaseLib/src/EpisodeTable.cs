/*
 * Episode record that stores ids pointing into other tables and resolves them through the owning
 * DataBase. DeserializeVirt reads the caption text id, episode index, start and end dialog ids and
 * puzzle id from JSON. The getters index the database dictionaries directly, so an unknown id
 * throws KeyNotFoundException.
 */
using System.Collections.Generic;
using CategoryTheoryLib;
using MiniJsonLib;

namespace DataBaseLib
{
    public class EpisodeTable : DataBaseTable
    {
        private const string IndexParam = "Index";
        private const string CaptionLocalizedParam = "CaptionLocalized";
        private const string StartDialogTableIdParam = "StartDialogTableId";
        private const string EndDialogTableIdParam = "EndDialogTableId";
        private const string PuzzleTableIdParam = "PuzzleTableId";

        public int CaptionLocalized;
        /// <summary>
        /// Index is the value DataBase.GetEpisode matches on, kept separate from Id.
        /// </summary>
        public int Index;
        public int StartDialogTableId;
        public int EndDialogTableId;
        public int PuzzleTableId;

        public override void DeserializeVirt(Dictionary<string, object> dict)
        {
            MiniJsonHelper.Deserialize<int>(dict, ref CaptionLocalized, CaptionLocalizedParam, MiniJsonHelper.ConvertInt);
            MiniJsonHelper.Deserialize<int>(dict, ref Index, IndexParam, MiniJsonHelper.ConvertInt);
            MiniJsonHelper.Deserialize<int>(dict, ref StartDialogTableId, StartDialogTableIdParam, MiniJsonHelper.ConvertInt);
            MiniJsonHelper.Deserialize<int>(dict, ref EndDialogTableId, EndDialogTableIdParam, MiniJsonHelper.ConvertInt);
            MiniJsonHelper.Deserialize<int>(dict, ref PuzzleTableId, PuzzleTableIdParam, MiniJsonHelper.ConvertInt);
        }

        /// <summary>
        /// Needs the DataBase reference, which DataBase.Load sets on every loaded record. The
        /// EpisodeTable itself is loaded only with the full table set.
        /// </summary>
        public string GetCaption()
        {
            return DataBase.LocalizedTextTable[CaptionLocalized].GetText();
        }

        public DialogTable GetDialogStart()
        {
            return DataBase.DialogTable[StartDialogTableId];
        }

        public DialogTable GetDialogEnd()
        {
            return DataBase.DialogTable[EndDialogTableId];
        }
        
        public PuzzleTable GetPuzzleTable()
        {
            return DataBase.PuzzleTable[PuzzleTableId];
        }
    }
}
