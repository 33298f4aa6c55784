/*
 * Draws one tile that slides between real board positions and is clipped to the board. MoveTo
 * records the new real coordinate and starts an animated move, while SetPosition jumps to a
 * coordinate plus an offset. OnUpdate advances the animation, trims the tile's unit square to the
 * board rectangle, and then sizes and places the object to match.
 */
using CategoryTheoryLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;
using DataBaseLib;

namespace PuzzleStateLib
{
    class Puzzle6TileRender : PuzzleTileRender
    {
        readonly MoveableVector3 Position = new MoveableVector3();
        /// <summary>
        /// Only SetPosition turns this back on after Hide; MoveTo leaves it unchanged.
        /// </summary>
        bool Visible = true;

        public RealCoord SetInfoRealCoord;
        public Index2<RealCoord> RealCoord;
        public Puzzle6TileRender(RealCoord setInfoRealCoord, Index2<RealCoord> realCoord, GameObject puzzleGameObject, Index2<RightCoord> rightCoord, Index1<EpisodeSet> levelIndex, AssetBundleManager assetBundleManager) : base(puzzleGameObject, rightCoord, levelIndex, PrefabType.Simple, MaterialType.Unlit, assetBundleManager)
        {
            SetInfoRealCoord = setInfoRealCoord;
            RealCoord = realCoord;
            Position.Set(PuzzleHelper.GetPositionLocal(realCoord, 0.5f));
        }

        float MoveZ = 0f;
        public void MoveTo(Index2<RealCoord> realCoord)
        {
            RealCoord = realCoord;


            var position = PuzzleHelper.GetPositionLocal(realCoord, 0.5f);
            
            Position.MoveWithConstTime(position, 3f, Helper.Slow, false);
        }

        public void SetPosition(Index2<RealCoord> realCoord, Vector3 positionDelta)
        {
            Position.Set(PuzzleHelper.GetPositionLocal(realCoord, 0.5f) + positionDelta);
            
            Visible = true;
        }

        public void OnUpdate(float elapse)
        {
            Position.OnUpdate(elapse);

            var value = Position.Current;

            // The tile is a 1×1 square around its position. The bounds below put the board at x
            // from -0.5 to ColumnCount-0.5 and y from 0.5 down to -RowCount+0.5.
            var left = value.x - 0.5f;
            var right = value.x + 0.5f;

            var top = value.y + 0.5f;
            var bottom = value.y - 0.5f;

            // Example: with ColumnCount 4, x 3.3 gives left 2.8 and right 3.8, which is clipped to
            // 3.5, so the drawn width is 0.7, centred at 3.15.
            Helper.LimitDown(ref left, -0.5f);
            Helper.LimitUp(ref right, SetInfoRealCoord.ColumnCount - 1 + 0.5f);

            Helper.LimitUp(ref top, 0.5f);
            Helper.LimitDown(ref bottom, -SetInfoRealCoord.RowCount + 1 - 0.5f);

            var positionX = (left + right) / 2f;
            var positionY = (top + bottom) / 2f;
            var width = right - left;
            var height = top - bottom;

            SetCurrentScale(new Vector3(width, height, 1));

            SetCurrentPosition(new Vector3(positionX, positionY, value.z));

            // A tile pushed fully off the board collapses to near-zero width or height and is
            // deactivated.
            GameObject.SetActive(width > 0.01f && height > 0.01f && Visible);
        }

        public void Hide()
        {
            Visible = false;
            GameObject.SetActive(false);
        }
    }
}
