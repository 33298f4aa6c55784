/*
 * Draws one tile of the row and column shift puzzle. It remembers the cell it currently occupies,
 * animates toward cells through a MoveableVector3, and shows the part of the image that belongs to
 * its home cell. Each frame OnUpdate advances the animation and crops the unit-sized quad to the
 * grid rectangle, so a tile sliding off an edge shrinks and disappears instead of spilling
 * outside.
 */
using CategoryTheoryLib;
using DataBaseLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;
using Random = System.Random;

namespace PuzzleStateLib
{
    class Puzzle5TileRender : PuzzleTileRender
    {
        public RealCoord SetInfoRealCoord;
        public Index2<RealCoord> RealCoord;

        private readonly MoveableVector3 Position = new MoveableVector3();
        private float MoveZ;
        private bool Visible = true;

        public Puzzle5TileRender(RealCoord setInfoRealCoord, Index2<RealCoord> realCoord, GameObject puzzleGameObject, Index2<RightCoord> rightCoord, Index1<EpisodeSet> levelIndex, AssetBundleManager assetBundleManager) : base(puzzleGameObject, rightCoord, levelIndex, PrefabType.Simple,
            MaterialType.Unlit, assetBundleManager)
        {
            SetInfoRealCoord = setInfoRealCoord;
            RealCoord = realCoord;

            Position.Set(PuzzleHelper.GetPositionLocal(realCoord, 0.5f));
        }

        /// <summary>
        /// Updates RealCoord at once, while the visual position eases toward the new cell over
        /// time.
        /// </summary>
        public void MoveTo(Index2<RealCoord> realCoord)
        {
            RealCoord = realCoord;
            var pos = PuzzleHelper.GetPositionLocal(realCoord, 0.5f);
            Position.MoveWithConstTime(pos, 3, Helper.Slow, false);
        }

        /// <summary>
        /// The UV scale covers one cell of the image. The offset picks column RightCoord.Value2 and
        /// flips the row, since texture coordinates grow upward: with 4 rows, row 0 gets a v offset
        /// of 0.75.
        /// </summary>
        public void SetRightCoord(Index2<RightCoord> rightCoord)
        {
            RightCoord = rightCoord;
            var numCol = SetInfoRealCoord.ColumnCount;
            var numRow = SetInfoRealCoord.RowCount;
            SetMaterialScale(new Vector2(1.0f / numCol, 1.0f / numRow), new Vector2(1.0f / numCol * RightCoord.Value2, 1.0f / numRow * (numRow - 1 - RightCoord.Value1)));
        }

        public void SetPosition(Index2<RealCoord> realCoord, Vector3 positionDelta)
        {
            // Snaps immediately with no animation, and re-enables drawing after Hide.
            Position.Set(PuzzleHelper.GetPositionLocal(realCoord, 0.5f) + positionDelta);
            Visible = true;
        }

        public void OnUpdate(float elapse)
        {
            Position.OnUpdate(elapse);
            var pos = Position.Current;

            // Tile edges: cells are one unit wide and centred on the position, with columns
            // running along +x and rows running down along -y.
            var x1 = pos.x - 0.5f;
            var x2 = pos.x + 0.5f;
            var y1 = pos.y + 0.5f;
            var y2 = pos.y - 0.5f;

            // Clamp the edges to the grid, from -0.5 to ColumnCount - 0.5 on x and from 0.5 down
            // to -RowCount + 0.5 on y. Example: a centre at x = -0.7 gives edges -1.2..-0.2,
            // clamped to -0.5..-0.2, so the tile is 0.3 wide and centred at -0.35.
            Helper.LimitDown(ref x1, 0 - 0.5f);
            Helper.LimitUp(ref x2, SetInfoRealCoord.ColumnCount - 1 + 0.5f);
            Helper.LimitUp(ref y1, 0 + 0.5f);
            Helper.LimitDown(ref y2, -SetInfoRealCoord.RowCount + 1 - 0.5f);

            var x = (x1 + x2) / 2;
            var y = (y1 + y2) / 2;
            var sx = x2 - x1;
            var sy = y1 - y2;

            SetCurrentScale(new Vector3(sx, sy, 1));
            SetCurrentPosition(new Vector3(x, y, pos.z));
            // A tile cropped to almost nothing is hidden, and a tile wholly outside gets a
            // negative size and stays hidden too. Visible keeps an earlier Hide in force until
            // SetPosition is called.
            GameObject.SetActive(sx > 0.01f && sy > 0.01f && Visible);
        }

        public void Hide()
        {
            Visible = false;
            GameObject.SetActive(false);
        }
    }
}
