/*
 * Static helpers that map between puzzle grid indices and local scene positions, size the puzzle
 * background, and build per-episode start settings and asset names. Rows run down the negative y
 * axis and columns along positive x, one unit per tile, so GetPositionLocal and GetCoord are
 * inverse mappings for tile centers. The Layer constants are depths passed in as z, which
 * GetPositionLocal negates.
 */
using DataBaseLib;
using GuiLib;
using PuzzleStateLib;
using UnityEngine;
using CategoryTheoryLib;
using UtilsLib;

namespace PuzzleStateLib
{
    internal static class PuzzleHelper
    {
        /// <summary>
        /// Depth layers from lowest to highest are collider, tile, selection, the two move layers
        /// and mirror. Each becomes -z in local space, so a higher layer gets a more negative z.
        /// </summary>
        public const float LayerTileCollider = 0f;
        public const float LayerTile = 0.5f;
        public const float LayerTileSelection = 1f;
        public const float LayerTileMove1 = 2f;
        public const float LayerTileMove2 = 2.2f;
        public const float LayerTileMirror = 3f;

        /// <summary>
        /// Value1 is the row and Value2 the column; for row 2, column 3 and LayerTile the result is
        /// (3, -2, -0.5).
        /// </summary>
        public static Vector3 GetPositionLocal<T>(this Index2<T> coord, float z)
            where T : SetInfo2<T>
        {
            return new Vector3(GetXLocal(coord.Value2), GetYLocal(coord.Value1), -z);
        }

        public static float GetYLocal(float row)
        {
            return -row;
        }

        public static float GetXLocal(float column)
        {
            return column;
        }

        /// <summary>
        /// Inverse of GetPositionLocal for tile centers: the 0.5 offsets place each center inside
        /// its cell before flooring. For example, the center of row 2 has y = -2, which gives 0.5 -
        /// y = 2.5 for the row.
        /// </summary>
        public static Index2<T> GetCoord<T>(this Vector3 position)
            where T : SetInfo2<T>
        {
            var row = UtilsLib.Helper.SmartFloor(0.5f - position.y);
            var column = UtilsLib.Helper.SmartFloor(0.5f + position.x);
            return new Index2<T>(row, column);
        }

        /// <summary>
        /// Midpoint between the first and last tile centers; with 4 columns and 3 rows it is x =
        /// 1.5, y = -1.
        /// </summary>
        public static Vector3 GetCenterBackgrounPositionLocal<T>(this SetInfo2<T> setInfo, float z)
            where T : SetInfo2<T>
        {
            return new Vector3
            (
                GetXLocal((float)(setInfo.ColumnCount - 1) / 2),
                GetYLocal((float)(setInfo.RowCount - 1) / 2)
            );
        }

        /// <summary>
        /// One unit per tile, so 4 columns by 3 rows gives (4, 3, 1); Abs undoes the sign that
        /// GetYLocal applies to rows.
        /// </summary>
        public static Vector3 GetCenterBackgroundScaleLocal<T>(this SetInfo2<T> setInfo)
            where T : SetInfo2<T>
        {
            return new Vector3(GetXLocal(setInfo.ColumnCount), Mathf.Abs(GetYLocal(setInfo.RowCount)), 1);
        }

        public static StartSettings GetPuzzleStartSetting(this DataBase dataBase, Index1<EpisodeSet> episodeIndex)
        {
            return GetPuzzleStartSetting(dataBase.GetEpisode(episodeIndex).GetPuzzleTable(), episodeIndex);
        }

        /// <summary>
        /// Chooses the settings class by the table's puzzle type. Each case passes the table's row
        /// and column counts and the episode index, plus type-specific table fields or fixed
        /// literals. An unlisted type throws ImpossibleCaseException.
        /// </summary>
        public static StartSettings GetPuzzleStartSetting(PuzzleTable puzzleTable, Index1<EpisodeSet> episodeIndex)
        {
            switch (puzzleTable.PuzzleType)
            {
                case PuzzleType.Puzzle1Swap:
                    return new Puzzle1StartSettings(100, puzzleTable.Row, puzzleTable.Column, episodeIndex);
                case PuzzleType.Puzzle2Memory:
                    return new Puzzle2StartSettings(puzzleTable.Puzzle2ImageCount, puzzleTable.Puzzle2MatchCount, puzzleTable.Row, puzzleTable.Column, episodeIndex);
                case PuzzleType.Puzzle3Rotate:
                    return new Puzzle3StartSettings(puzzleTable.Row, puzzleTable.Column, episodeIndex);
                case PuzzleType.Puzzle4Fiftteen:
                    return new Puzzle4StartSettings(puzzleTable.Puzzle4HoleCount, 100, puzzleTable.Row, puzzleTable.Column, episodeIndex);
                case PuzzleType.Puzzle5Shift:
                    return new Puzzle5StartSettings(5, puzzleTable.Row, puzzleTable.Column, episodeIndex);
                case PuzzleType.Puzzle6SwapRowColumn:
                    return new Puzzle6StartSettings(puzzleTable.Row, puzzleTable.Column, episodeIndex);
                case PuzzleType.Puzzle7SwapNearMirror:
                    return new Puzzle7StartSettings(puzzleTable.Row, puzzleTable.Column, episodeIndex);
                case PuzzleType.Puzzle8SwapVerticalHorizontal:
                    return new Puzzle8StartSettings(100, puzzleTable.Row, puzzleTable.Column, episodeIndex);
                case PuzzleType.Puzzle9SwapNearDiagonal:
                    return new Puzzle9StartSettings(100, puzzleTable.Row, puzzleTable.Column, episodeIndex);
                case PuzzleType.Puzzle10SwapCenterToTop:
                    return new Puzzle10StartSettings(100, puzzleTable.Row, puzzleTable.Column, episodeIndex);
                case PuzzleType.Puzzle11SwapNearUpsideDown:
                    return new Puzzle11StartSettings(puzzleTable.Puzzle11Full, puzzleTable.Row, puzzleTable.Column, episodeIndex);
                default:
                    throw new ImpossibleCaseException();
            }
        }

        public static string GetPuzzleBackgroundTextureName(Index1<EpisodeSet> levelIndex)
        {
            return string.Format("puzzle_{0}_orig", levelIndex.Value.Digit2());
        }

        public static string GetMaterialName(this Index1<PuzzleImageSetInfo1> index1)
        {
            return "puzzleimage" + index1 + "mat";
        }
    }
}
