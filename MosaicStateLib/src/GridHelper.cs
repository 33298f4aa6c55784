/*
 * Converts between grid cell indices and local positions inside the grid object, and holds the
 * spacing and z layer constants the gameplay renderers use to place sprites. Rows run down the
 * negative y axis, columns run along positive x, and layer values are negated into z. Counters,
 * frames, completed icons and group digits are placed left of a row or above a column.
 * SetGridConer stores an offset on the SceneHierarchy that ToVector3Global adds, so it has to be
 * called before global positions are asked for.
 */
using UnityEngine;
using StateMachineDataLib;
using CategoryTheoryLib;
using GuiLib;
using UtilsLib;

namespace MosaicStateLib
{
    public static class GridHelper
    {
        public const float SwitchColorSpeed = 2f;

        public const float GroupStepX = 0.55f;
        public const float GroupStepY = 0.48f;

        /// <summary>
        /// 0.55 + 0.13 and 0.48 + 0.2 both give 0.68, so cells are square while group digits are
        /// packed tighter along y than along x.
        /// </summary>
        public const float CellSizeX = GroupStepX + 0.13f;
        public const float CellSizeY = GroupStepY + 0.2f;

        //gameplay layers
        public const float LayerLine = 0f;
        public const float LayerBackFon = 0.04f;
        public const float LayerCellEmpty = 0.05f;
        public const float LayerLineCompletedIcon = 0.1f;
        public const float LayerCellDot = 0.5f;

        public const float LayerCellMistake = 0.6f;
        public const float LayerLineSpecular = 0.65f;
        public const float LayerLight = 0.7f;
        public const float LayerFon = 0.8f;
        public const float LayerCellColor = 1f;
        public const float LayerGroupProgress = 1f;
        public const float LayerCellUnknown = 1.1f;
        public const float LayerBorderLine = 1.5f;
        public const float LayerCellCounter = 2.2f;
        public const float LayerCellTarget = 3f;
        public const float LayerExplosion = 4.2f;
        public const float LayerBonus = 4.3f;
        public const float LayerFigureFx = 4.4f;
        public const float LayerLineCounter = 5f;

        public const float GridZ = -5f;
        public static Vector3 ToVector3Local(this Index2<LevelGrid> cellCoord, float z)
        {
            return ToVector3Local(cellCoord.Row, cellCoord.Column, z);
        }
        /// <summary>
        /// For example, row 2, column 3 and layer 1 give (2.04, -1.36, -1); a larger layer value
        /// therefore gives a smaller z.
        /// </summary>
        public static Vector3 ToVector3Local(float row, float column, float z)
        {
            return new Vector3(column * CellSizeX, -row * CellSizeY, -z);
        }

        public static Vector3 ToVector3Local(this IndexDelta2<LevelGrid> cellCoord)
        {
            return ToVector3Local(cellCoord.Row, cellCoord.Column, 0);
        }
        /// <summary>
        /// Pixel sizes become units at 0.01 per pixel, that is 100 pixels per unit.
        /// </summary>
        public static Vector2 GetSizeByColumn(float columnCount, int heightPixel)
        {
            return new Vector2(columnCount * CellSizeX, heightPixel * 0.01f);
        }
        public static Vector2 GetSizeByRow(int widthPixel, float rowCount)
        {
            return new Vector2(widthPixel * 0.01f, rowCount * CellSizeY);
        }
        public static Index2<LevelGrid> ToCoord(this Vector3 position)
        {
            // Adding half a cell before Helper.Div moves the division boundaries from cell centres
            // to the midpoints between cells. Rows also divide by CellSizeX, which equals
            // CellSizeY since both are 0.68.
            int columnId = Helper.Div(position.x + CellSizeX / 2f, CellSizeX);
            int rowId = Helper.Div(-position.y + CellSizeX / 2f, CellSizeX);
            return new Index2<LevelGrid>(rowId, columnId);
        }
        /// <summary>
        /// The vector's x is taken as the row and its y as the column, the reverse of the output
        /// axes.
        /// </summary>
        public static Vector3 CellCoordShiftToVector3Local(this Vector2 shift)
        {
            return ToVector3Local(shift.x, shift.y, 0);
        }
        public static Vector3 AbsVector3(this Vector3 vector)
        {
            return new Vector3(Mathf.Abs(vector.x), Mathf.Abs(vector.y), Mathf.Abs(vector.z));
        }
        public static Vector3 GetGroupCounterPosition(LineType lineType, int index, float z)
        {
            switch (lineType)
            {
                case LineType.Row:
                    // Row counters sit one cell left of column 0 at the row's height, and column
                    // counters sit one cell above row 0.
                    return new Vector3(-1f * CellSizeX, -index * CellSizeY, -z);
                case LineType.Column:
                    return new Vector3(index * CellSizeX, 1f * CellSizeY, -z);
                default:
                    throw new ImpossibleCaseException();
            }
        }
        public static Vector3 GetLineFramePosition(LineType lineType, int index, float z)
        {
            switch (lineType)
            {
                case LineType.Row:
                    return new Vector3(-0.5f * CellSizeX, -index * CellSizeY, -z);
                case LineType.Column:
                    return new Vector3(index * CellSizeX, 0.5f * CellSizeY, -z);
                default:
                    throw new ImpossibleCaseException();
            }
        }
        public static Vector3 GetLineCompletedIconPosition(LineType lineType, int index, float z)
        {
            switch (lineType)
            {
                case LineType.Row:
                    // Completed icons use fixed coordinates on the off axis rather than a
                    // cell-based offset, so they do not shift with the grid's size.
                    return new Vector3(-3.64f, -index * CellSizeY, -z);
                case LineType.Column:
                    return new Vector3(index * CellSizeX, 3.22f, -z);
                default:
                    throw new ImpossibleCaseException();
            }
        }
        public static Vector3 GetGroupProgressShowPosition(GroupProgress groupProgress, float z)
        {
            // Earlier groups sit further out: with 3 groups, index 0 gets offset 3 and index 2
            // gets offset 1, the same as the hide position.
            int offset = groupProgress.GroupCount - groupProgress.GroupIndex;
            return GetGroupProgressPosition(groupProgress, offset, z);
        }
        public static Vector3 GetGroupProgressHidePosition(GroupProgress groupProgress, float z)
        {
            return GetGroupProgressPosition(groupProgress, 1, z);
        }
        static Vector3 GetGroupProgressPosition(GroupProgress groupProgress, float offset, float z)
        {
            switch (groupProgress.LineType)
            {
                case LineType.Row:
                    // For a row, offset 3 gives x = -0.55 * 3 - 0.408 = -2.058; for a column, y =
                    // 0.36 * offset + 0.34.
                    return new Vector3((-GroupStepX * offset - CellSizeX * 0.6f), -groupProgress.LineIndex * CellSizeY, -z);
                case LineType.Column:
                    return new Vector3(groupProgress.LineIndex * CellSizeX, GroupStepY * 0.75f * offset + 0.5f * CellSizeY, -z);
                default:
                    throw new ImpossibleCaseException();
            }
        }
        public static void SetGridConer(this SceneHierarchy hierarchy, int row, int column)
        {
            // For a 5 by 5 grid the middle cell (2, 2) is at (1.36, -1.36, 0), so GridConer
            // becomes (-1.36, 1.36, 0), the negation of the grid's centre.
            var vector = ToVector3Local((row - 1f) / 2f, (column - 1f) / 2f, 0);
            hierarchy.GridConer = new Vector3(-vector.x, -vector.y, 0);
        }
        public static Vector3 ToVector3Global(this SceneHierarchy hierarchy, Index2<LevelGrid> cellCoord, float z)
        {
            var cellVector = ToVector3Local(cellCoord, z);
            // GridConer is added after GridScale is applied and is not scaled itself.
            return new Vector3(cellVector.x * SceneHierarchy.GridScale.x + hierarchy.GridConer.x,
                cellVector.y * SceneHierarchy.GridScale.y + hierarchy.GridConer.y,
                cellVector.z * SceneHierarchy.GridScale.z + hierarchy.GridConer.z);
        }
    }
}
