/*
 * Renders one swap-puzzle tile and animates it between real coordinates. MoveTo records the start,
 * target and height and restarts a 0.5 animator. OnUpdate then eases the tile along a cosine of
 * the animator's progress at that height. When the animator finishes, the tile is set at its
 * target at z 0.5.
 */
#pragma warning disable 108, 114, 628
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;

namespace PuzzleStateLib
{
    internal class Puzzle1TileRender : PuzzleTileRender
    {
        /// <summary>
        /// The target of the latest move, and the place the tile rests at once the move ends.
        /// </summary>
        public Index2<RealCoord> CurrentCoord;
        public Index2<RealCoord> FromCoord;
        private float MoveZ;

        private readonly SimpleAnimator MoveAnimator = new SimpleAnimator(0.5f);

        #region Construction

        public Puzzle1TileRender(GameObject puzzleGameObject, Index2<RightCoord> rightCoord, Index2<RealCoord> currentCoord, Index1<EpisodeSet> levelIndex, AssetBundleManager assetBundleManager)
            :
                base(puzzleGameObject, rightCoord, levelIndex, PrefabType.Simple, MaterialType.Unlit, assetBundleManager)
        {
            CurrentCoord = currentCoord;
            SetCurrentPosition(PuzzleHelper.GetPositionLocal(CurrentCoord, 0.5f));
        }

        #endregion

        #region public

        public void MoveTo(Index2<RealCoord> fromTileCoord, Index2<RealCoord> toTileCoord, float moveZ)
        {
            MoveZ = moveZ;
            this.FromCoord = fromTileCoord;
            this.CurrentCoord = toTileCoord;
            this.MoveAnimator.Start();
        }

        public void OnUpdate(float elapse)
        {
            this.MoveAnimator.OnUpdate(elapse);

            if (this.MoveAnimator.InProgress)
            {
                var from = this.GameObject.transform.localPosition = PuzzleHelper.GetPositionLocal(this.FromCoord, MoveZ);
                var to = this.GameObject.transform.localPosition = PuzzleHelper.GetPositionLocal(this.CurrentCoord, MoveZ);

                SetCurrentPosition(RenderHelper.Interpolate(this.MoveAnimator.Progress.Cos(), from, to));
            }

            // Checked after the in-progress branch, so the tile ends exactly on its target at the
            // resting height 0.5 rather than at the move height.
            if (this.MoveAnimator.Finished)
            {
                SetCurrentPosition(PuzzleHelper.GetPositionLocal(this.CurrentCoord, 0.5f));
            }
        }

        #endregion
    }
}
