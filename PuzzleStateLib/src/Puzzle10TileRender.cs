/*
 * Draws one tile of the drag-and-drop puzzle. A fading visibility value drives both its material
 * alpha and whether its GameObject is active. Its position is animated toward real cells or set
 * directly while dragging. OnUpdate must run each frame to advance both animations and push them
 * to the scene.
 */
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;

namespace PuzzleStateLib {
    class Puzzle10TileRender : PuzzleTileRender  {

        readonly MoveableBool Visible = new MoveableBool(false);
        readonly Material Material;
        /// <summary>
        /// Tracks the float visibility so the material colour is rewritten only on frames where the
        /// value changed.
        /// </summary>
        VersionFloat01 VisibleVersion;
        readonly MoveableVector3Imp Position = new MoveableVector3Imp();
        public RealCoord SetInfoRealCoord;
        public Index2<RealCoord> RealCoord;

        public Puzzle10TileRender(RightCoord setInfoRightCoord, RealCoord setInfoRealCoord, Index2<RealCoord> realCoord, GameObject puzzleGameObject, Index2<RightCoord> rightCoord, Index1<EpisodeSet> levelIndex, AssetBundleManager assetBundleManager)
            : base(puzzleGameObject, rightCoord, levelIndex, PrefabType.Mirror, MaterialType.Alpha, assetBundleManager) {

            SetInfoRealCoord = setInfoRealCoord;
            this.RealCoord = realCoord;
            Position.Set(PuzzleHelper.GetPositionLocal(realCoord, 0.5f));
            Material = GameObject.GetComponent<Renderer>().material;

            // Tiles whose home row is the minimum row start hidden with their collider off, so
            // they can't be picked. These are the free cells of the puzzle.
            var visible = setInfoRightCoord.Projector1.GetProj(rightCoord) != setInfoRightCoord.Projector1.SetInfo.MinIndex;
            Visible.Set(visible, true);
            SetColliderEnabled(visible);
        }
        public void MoveTo(Index2<RealCoord> realCoord) {
            this.RealCoord = realCoord;
            // Eases to the cell over 3 units with Helper.Square and a zero vector as its second
            // argument. MoveImpTo uses (0,1,0) and Helper.Trivial instead.
            Position.MoveWithConstTime(PuzzleHelper.GetPositionLocal(realCoord, 0.5f), Vector3.zero, 3f, Helper.Square, false);
        }
        public void MoveImpTo(Index2<RealCoord> realCoord) {
            this.RealCoord = realCoord;
            Position.MoveWithConstTime(PuzzleHelper.GetPositionLocal(realCoord, 0.5f), new Vector3(0, 1, 0), 3f, Helper.Trivial, false);
        }
        public void OnUpdate(float elapse) {
            Visible.OnUpdate(elapse);
            Position.OnUpdate(elapse);
            SetCurrentPosition(Position.Current);
            VisibleVersion.Set(Visible.ValueFloat);
            if (VisibleVersion.Changed) {
                Material.SetColor("_Color", RenderHelper.WhiteColor(Visible.ValueFloat));
            }
            // Activation flips only when visibility crosses to or from zero, so a fully faded tile
            // is deactivated.
            if (Visible.IsZeroVersion.Changed) {
                GameObject.SetActive(Visible.NoZero());
            }
        }
        public void Show() {
            Visible.Set(true);
        }

        /// <summary>
        /// Keeps a dragged tile inside the grid, with x from 0 to ColumnCount−1 and y from
        /// −(RowCount−1) to 0. Example: with 4 rows, y = −5 becomes −3.
        /// </summary>
        public void SetPosition(Vector3 pos) {
            if (pos.x < 0) pos.x = 0;
            if (pos.x > SetInfoRealCoord.ColumnCount - 1) pos.x = SetInfoRealCoord.ColumnCount - 1;
            if (pos.y > 0) pos.y = 0;
            if (pos.y < -(SetInfoRealCoord.RowCount - 1)) pos.y = -(SetInfoRealCoord.RowCount - 1);
            Position.Set(pos);
        }
    }
}
