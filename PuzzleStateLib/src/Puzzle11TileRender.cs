/*
 * Draws one tile of a mirror-prefab puzzle whose tiles roll from cell to cell. MoveTo records a
 * pivot halfway between the old and new cell and starts a short animator. OnUpdate then swings the
 * tile half a turn around that pivot, or pins it to its target cell once the animator stops. Which
 * face shows follows the parity of the tile's offset from its home coordinate. The material
 * setters copy every change onto the BackSide child so both faces match.
 */
using System;
using UnityEngine;
using UtilsLib;
using CategoryTheoryLib;
using StateMachineDataLib;
using GuiLib;
using DataBaseLib;

namespace PuzzleStateLib
{
    class Puzzle11TileRender: PuzzleTileRender
    {
        public RealCoord SetInfoRealCoord;
        public Index2<RealCoord> RealCoord;
        private GameObject BackSide;
        /// <summary>
        /// Drives one roll started by MoveTo, with a 0.333 duration in the same units as the elapse
        /// passed to OnUpdate.
        /// </summary>
        private SimpleAnimator MoveAnimator = new SimpleAnimator(0.333f);
        private Vector3 Position;
        private bool Flip;
        private Vector3 AxisPosition;
        private Vector3 AxisShift;
        private Vector3 AxisDirection;
        private bool FlipPrev;

        public Puzzle11TileRender(RealCoord setInfoRealCoord, Index2<RealCoord> realCoord, GameObject puzzleGameObject, Index2<RightCoord> rightCoord, Index1<EpisodeSet> levelIndex, AssetBundleManager assetBundleManager) : base(puzzleGameObject, rightCoord, levelIndex, PrefabType.Mirror, MaterialType.Unlit, assetBundleManager)
        {
            SetInfoRealCoord = setInfoRealCoord;
            RealCoord = realCoord;
            Position = PuzzleHelper.GetPositionLocal(realCoord, 3f);
            Flip = CalcFlip(RealCoord);
        }

        protected override void Init()
        {
            BackSide = RenderHelper.GetChild(GameObject, "BackSide");
        }

        public void MoveTo(Index2<RealCoord> realCoord, bool first)
        {
            var prevRealCoord = RealCoord;
            RealCoord = realCoord;

            // The pivot is the midpoint of the old and new positions, and AxisShift runs from the
            // old cell to it. Progress 0 gives AxisPosition - AxisShift, the old cell. A
            // 180-degree turn about z negates the in-plane shift, so progress 1 gives the new
            // cell.
            AxisPosition = (PuzzleHelper.GetPositionLocal(realCoord, 3f) + PuzzleHelper.GetPositionLocal(prevRealCoord, 3f)) / 2;
            AxisShift = AxisPosition - PuzzleHelper.GetPositionLocal(prevRealCoord, 3f);
            // The old facing is kept because the swing rotation is applied on top of it. The new
            // Flip only takes over in OnUpdate's else branch, after the animator finishes.
            FlipPrev = Flip;

            MoveAnimator.Start();
            AxisDirection = new Vector3(0, 0, 1f);
            Position = PuzzleHelper.GetPositionLocal(realCoord, 3f);
            Flip = CalcFlip(realCoord);
        }

        /// <summary>
        /// The tile shows its flipped side when the row plus column offset from its home coordinate
        /// is odd. For example, an offset of (1, 2) sums to 3, so Flip is true; (1, 1) sums to 2,
        /// so it is false.
        /// </summary>
        public bool CalcFlip(Index2<RealCoord> realCoord)
        {
            var shift = realCoord.ToOtherIndex<RightCoord>().Minus(RightCoord);
            return (Helper.Mod(shift.Column + shift.Row, 2) == 1);
        }

        public void OnUpdate(float elapse)
        {
            MoveAnimator.OnUpdate(elapse);
            if (MoveAnimator.InProgress)
            {
                var rotation = Quaternion.AngleAxis(MoveAnimator.Progress * 180, AxisDirection);
                // While swinging, the tile is offset by -1 along z. Once the animator stops, it
                // returns to the plain target Position.
                Vector3 currentPosition = AxisPosition - rotation * AxisShift + new Vector3(0, 0, -1f);
                SetCurrentPosition(currentPosition);
                SetCurrentRotation(rotation * RotationFromFlip(FlipPrev));
            }
            else
            {
                SetCurrentRotation(RotationFromFlip(Flip));
                SetCurrentPosition(Position);
            }
        }

        public static Quaternion RotationFromFlip(bool flip)
        {
            return flip ? Quaternion.Euler(0, 0, 180) : Quaternion.identity;
        }

        public override void SetMaterialScale(Vector2 scale, Vector2 offset)
        {
            base.SetMaterialScale(scale, offset);
            // Scale and offset are applied to the "_MainTex" of the BackSide material too, so the
            // back face shows the same part of the image as the front.
            Material material = BackSide.GetComponent<MeshRenderer>().material;
            material.SetTextureScale("_MainTex", scale);
            material.SetTextureOffset("_MainTex", offset);
        }

        public override void SetMaterialTexture(Texture texture)
        {
            base.SetMaterialTexture(texture);
            var material = BackSide.GetComponent<Renderer>().material;
            material.SetTexture("_MainTex", texture);
        }

        public override void SetMaterial(Material material)
        {
            base.SetMaterial(material);
            BackSide.GetComponent<Renderer>().material = material;
        }
    }
}
