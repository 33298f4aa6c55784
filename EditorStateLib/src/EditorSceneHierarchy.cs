/*
 * Builds and tracks the transform chain that places the level grid in the editor. The existing
 * CenterGameObject is positioned and scaled, GridCenterGameObject is created beneath it with a
 * fixed offset, and GridGameObject beneath that sits at GridConer. The grid's world-to-local and
 * local-to-world matrices are cached after each placement, and the conversion methods read only
 * those caches, so Set must run whenever a level of another size is loaded.
 * MousePositionToCellCoord chains the camera, the cache and GridHelper to turn a screen point into
 * a grid cell.
 */
using CategoryTheoryLib;
using GuiLib;
using MosaicStateLib;
using StateMachineDataLib;
using UnityEngine;

namespace EditorStateLib
{
    public class EditorSceneHierarchy : SceneHierarchy
    {
        public readonly GameObject CenterGameObject;
        public readonly GameObject GridCenterGameObject;
        public readonly GameObject GridGameObject;
        /// <summary>
        /// These are cached copies; they go stale if any of the three transforms moves without
        /// recomputing them, as the constructor and Set do.
        /// </summary>
        Matrix4x4 GridWorldToLocalMatrix;
        Matrix4x4 GridLocalToWorldMatrix;

        public EditorSceneHierarchy() : base()
        {
            this.CenterGameObject = RenderHelper.Find("CenterGameObject");

            // Only the z of GridConer is used here, which puts the centre at the grid's depth
            // while x and y stay at zero.
            this.CenterGameObject.transform.localPosition =
                new UnityEngine.Vector3(0, 0, GridConer.z);
            this.CenterGameObject.transform.localScale = GridScale;

            this.GridCenterGameObject =
                RenderHelper.CreateEmptyGameObject("GridCenterGameObject");
            this.GridCenterGameObject.transform.SetParent(
                this.CenterGameObject.transform);
            this.GridCenterGameObject.transform.localPosition = new Vector3(
                -0.1f,
                -1.4f,
                0);
            this.GridCenterGameObject.transform.localScale =
                RenderHelper.FloatToScale(1);

            this.GridGameObject =
                RenderHelper.CreateEmptyGameObject("GridGameObject");
            this.GridGameObject.transform.SetParent(
                this.GridCenterGameObject.transform);
            this.GridGameObject.transform.localPosition = GridConer;
            this.GridGameObject.transform.localScale =
                RenderHelper.FloatToScale(1);

            GridWorldToLocalMatrix =
                this.GridGameObject.transform.worldToLocalMatrix;
            GridLocalToWorldMatrix =
                this.GridGameObject.transform.localToWorldMatrix;
        }

        public void Set(LevelData levelData)
        {
            // GridHelper.SetGridConer is given this hierarchy and the level's row and column
            // counts; the resulting GridConer is then applied to the grid object and both caches
            // are refreshed.
            GridHelper.SetGridConer(
              this,
              levelData.LevelGrid.RowCount,
              levelData.LevelGrid.ColumnCount);

            this.GridGameObject.transform.localPosition = GridConer;
            GridWorldToLocalMatrix =
                this.GridGameObject.transform.worldToLocalMatrix;
            GridLocalToWorldMatrix =
                this.GridGameObject.transform.localToWorldMatrix;
        }

        public Index2<LevelGrid> MousePositionToCellCoord(
            Vector3 mousePosition)
        {
            var ray = this.Camera.ScreenPointToRay(mousePosition);
            // The ray's origin is the point under the cursor on the camera's near plane, and its
            // depth is kept unchanged through the conversion to grid space.
            var worldPosition = ray.origin;
            var localPosition = WorldPositionToLocalPosition(worldPosition);
            return GridHelper.ToCoord(localPosition);
        }

        public Vector3 WorldPositionToLocalPosition(Vector3 position)
        {
            // Because w is 1, the matrix's translation applies; for example, with the grid
            // translated by (2, 3, 0) and no rotation or scale, world (2, 3, 0) becomes local (0,
            // 0, 0).
            var result = GridWorldToLocalMatrix *
                new Vector4(position.x, position.y, position.z, 1);
            return new Vector3(result.x, result.y, result.z);
        }

        public Vector3 LocalPositionToWorldPosition(Vector3 position)
        {
            var result = GridLocalToWorldMatrix *
                new Vector4(position.x, position.y, position.z, 1);
            return new Vector3(result.x, result.y, result.z);
        }
    }
}
