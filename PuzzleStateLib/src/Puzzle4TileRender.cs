/*
 * Animates one puzzle tile each frame: OnUpdate advances its position and fade, and pushes both to
 * the Unity object. MoveTo starts a fixed-duration eased slide to another real cell, and Show
 * starts a fade-in. The fade value drives the material alpha and whether the object is active. A
 * hole tile starts hidden at its right cell, and any other tile starts shown at its real cell.
 */
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using StateMachineDataLib;
using System;
using UtilsLib;
using UnityEngine;
using UnityGameObject = UnityEngine.GameObject;


namespace PuzzleStateLib
{
    internal class Puzzle4TileRender : PuzzleTileRender
    {
        private readonly Index2<RealCoord> RealPosition;
        private readonly bool IsHole;
        private readonly MoveableBool Visible = new MoveableBool(false);
        /// <summary>
        /// Remembers the last fade value, so the material colour is rewritten only on frames where
        /// the fade actually changed.
        /// </summary>
        private VersionFloat01 VisibleVersion = new VersionFloat01();

        private readonly MoveableVector3 Position = new MoveableVector3();
        private readonly Material Material;

        public Puzzle4TileRender(Index2<RealCoord> realPosition, bool isHole, UnityGameObject puzzleGameObject,
                Index2<RightCoord> rightCoord, Index1<EpisodeSet> levelIndex, AssetBundleManager assetBundleManager)
            : base(puzzleGameObject, rightCoord, levelIndex, PrefabType.Simple, MaterialType.Alpha, assetBundleManager)
        {
            RealPosition = realPosition;
            IsHole = isHole;
            if (isHole)
            {
                Vector3 position = PuzzleHelper.GetPositionLocal(rightCoord, 0.5f);
                Position.Set(position);
                SetCurrentPosition(position);
                Visible.Set(false, true);
            }
            else
            {
                Vector3 position = PuzzleHelper.GetPositionLocal(realPosition, 0.5f);
                Position.Set(position);
                SetCurrentPosition(position);
                Visible.Set(true, true);
            }
            Visible.SetSpeed(2.0f);

            // Fetched once and reused; Unity's Renderer.material returns this renderer's own
            // material instance, so colour changes affect only this tile.
            Material = GameObject.GetComponent<Renderer>().material;
        }

        public void OnUpdate(float elapse)
        {
            Visible.OnUpdate(elapse);
            Position.OnUpdate(elapse);
            // The animated position is copied to the tile every frame, including frames when no
            // move is running.
            SetCurrentPosition(Position.Current);
            VisibleVersion.Set(Visible.ValueFloat);
            if (VisibleVersion.Changed)
                Material.SetColor("_Color", RenderHelper.WhiteColor(Visible.ValueFloat));
            // Activation is toggled only when the fade reaches or leaves zero, so a fully faded
            // tile is deactivated rather than drawn transparent.
            if (Visible.IsZeroVersion.Changed)
                GameObject.SetActive(Visible.NoZero());
        }

        static Func<float, float> MoveEasing = Helper.Slow;
        public void MoveTo(Index2<RealCoord> realPosition)
        {
            Vector3 toPosition = PuzzleHelper.GetPositionLocal(realPosition, 0.5f);
            // Uses duration 3.0 with the Helper.Slow easing curve; a new call replaces the target
            // from the tile's current animated position.
            Position.MoveWithConstTime(toPosition, 3.0f, MoveEasing, false);
        }

        public void Show()
        {
            Visible.Set(true);
        }

    }
}
