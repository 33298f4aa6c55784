/*
 * Base grid manager that lays out the puzzle's scene objects from the progress's Row and Column
 * and maps mouse input onto tiles. Derived classes supply the tiles through TraversePuzzleTile,
 * which drives both tile lookup and raycast selection. The constructor fixes the center object's
 * scale and the puzzle object's offset, then caches the puzzle's world-to-local matrix for the
 * mouse conversions.
 */
using System.Collections.Generic;
using StateMachineDataLib;
using UnityEngine;
using GuiLib;
using UtilsLib;
using CategoryTheoryLib;
using DataBaseLib;

namespace PuzzleStateLib
{
    internal abstract class PuzzleGridManager<TPuzzleProgress, TPuzzleTileRender> : IPuzzleGridManager 
        where TPuzzleProgress : IPuzzleProgress 
        where TPuzzleTileRender : class, IPuzzleTileRender
    {
        protected AssetBundleManager AssetBundleManager;
        protected readonly TPuzzleProgress PuzzleProgress;
        protected readonly GameObject CenterGameObject;
        protected readonly GameObject PuzzleGameObject;

        private readonly Matrix4x4 WorldToLocalMatrix;

        protected PuzzleGridManager(TPuzzleProgress puzzleProgress, AssetBundleManager assetBundleManager)
        {
            AssetBundleManager = assetBundleManager;
            PuzzleProgress = puzzleProgress;

            CenterGameObject = RenderHelper.Find("CenterGameObject");
            CenterGameObject.transform.position = new Vector3(0.0f, 0.0f, -1.0f);
            // Stretches the center object so the grid spans 10.9 by 8.1 world units. For example,
            // 5 columns and 3 rows give a scale of (2.18, 2.7, 1).
            CenterGameObject.transform.localScale = new Vector3(10.9f / PuzzleProgress.Column, 8.1f / PuzzleProgress.Row, 1.0f);
            
            PuzzleGameObject = RenderHelper.Find("PuzzleGameObject");
            // Shifts the puzzle origin left by half of (Column - 1) and up by half of (Row - 1).
            // For example, 5 columns and 3 rows give (-2, 1, -1).
            PuzzleGameObject.transform.localPosition = new Vector3(-(PuzzleProgress.Column - 1) * 0.5f, (PuzzleProgress.Row - 1) * 0.5f, -1.0f);

            // Taken once, after the position is set. Matrix4x4 is a struct, so later moves of
            // PuzzleGameObject do not change the matrix used by GetMousePosition.
            WorldToLocalMatrix = PuzzleGameObject.transform.worldToLocalMatrix;
        }

        protected abstract IEnumerable<TPuzzleTileRender> TraversePuzzleTile();
        public abstract void OnUpdate(float a);

        public GameObject GetCenterGameObject()
        {
            return CenterGameObject;
        }

        protected void SetScaleOffset(PuzzleTileRender puzzleTile)
        {
            var column = PuzzleProgress.Column;
            var row = PuzzleProgress.Row;
            // Gives a tile its own slice of the texture. Value2 is treated as the column and
            // Value1 as the row, counted from the top, so the V offset is flipped. For example,
            // with 4 columns and 3 rows, coordinate (0, 1) gets scale (0.25, 0.333) and offset
            // (0.25, 0.667).
            puzzleTile.SetMaterialScale(new Vector2(1.0f / column, 1.0f / row), new Vector2(1.0f / column * puzzleTile.RightCoord.Value2, 1.0f / row * (row - 1 - puzzleTile.RightCoord.Value1)));
        }

        public TPuzzleTileRender GetSelectedPuzzleTile(Camera camera)
        {
            // Off standalone, a tile is picked only while mouse button 0 is held. It returns null
            // when the ray hits nothing or hits an object that is not a tile.
            if (!PlatformHelper.IsStandalone() && !Input.GetMouseButton(0))
            {
                return null;
            }
            
            var ray = camera.ScreenPointToRay(Input.mousePosition);
            var raycastHit = new RaycastHit();
            if (Physics.Raycast(ray, out raycastHit))
            {
                return GetPuzzleTile(raycastHit.collider.gameObject);
            }
            return null;
        }

        public Vector3 GetMousePosition(Camera camera, float z)
        {
            var ray = camera.ScreenPointToRay(Input.mousePosition);

            // Keeps only the ray origin's x and y, at world z 0, and converts that point into
            // puzzle-local space.
            Vector3 p = new Vector3(ray.origin.x, ray.origin.y, 0.0f);
            return WorldToLocalMatrix.MultiplyPoint3x4(p);
        }

        public  Vector3 GetMousePosition2(Camera camera, float z)
        {
            var ray = camera.ScreenPointToRay(Input.mousePosition);
            Vector4 p = new Vector4(ray.origin.x, ray.origin.y, 0.0f, 1.0f);
            Vector4 relativePosition = WorldToLocalMatrix * p;
            // Same conversion as GetMousePosition, but the local z is then overwritten with -z.
            relativePosition.z = -z;
            return relativePosition;
        }

        /// <summary>
        /// Linear search that compares GameObject references and returns null when no tile matches.
        /// </summary>
        public TPuzzleTileRender GetPuzzleTile(GameObject gameObject)
        {
            foreach (var puzzleTiles in TraversePuzzleTile())
            {
                if (puzzleTiles.GameObject == gameObject)
                {
                    return puzzleTiles;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a tile with the default coordinate, sized and positioned by PuzzleHelper from
        /// setInfo. It uses FloatToScale(1.0f) and a zero offset instead of a per-cell slice from
        /// SetScaleOffset.
        /// </summary>
        protected PuzzleTileRender CreateBackground<T>(SetInfo2<T> setInfo, PuzzleTileRender.MaterialType materialType, Index1<EpisodeSet> levelIndex) where T : SetInfo2<T>
        {
            var puzzleTileRender = new PuzzleTileRender(PuzzleGameObject, default(Index2<RightCoord>), levelIndex, PuzzleTileRender.PrefabType.Simple, materialType, AssetBundleManager);
            puzzleTileRender.SetCurrentPosition(PuzzleHelper.GetCenterBackgrounPositionLocal(setInfo, 0f));
            puzzleTileRender.SetCurrentScale(PuzzleHelper.GetCenterBackgroundScaleLocal(setInfo));
            puzzleTileRender.SetMaterialScale(RenderHelper.FloatToScale(1.0f), Vector2.zero);
            return puzzleTileRender;
        }


    }
}
