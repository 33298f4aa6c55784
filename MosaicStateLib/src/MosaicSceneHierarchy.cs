/*
 * Finds the canvases and CenterGameObject, then builds the chain CenterGameObject →
 * GridCenterGameObject → GridGameObject. GridGameObject is offset by GridConer, which
 * GridHelper.SetGridConer computes from the level's row and column counts.
 * SetGridCenterGameObjectPosition moves and scales the middle object and then caches
 * GridGameObject's world and local matrices. The position conversions and mouse-to-cell mapping
 * use only those cached matrices, so SetGridCenterGameObjectPosition must run before they give
 * meaningful results.
 */
using GuiLib;
using StateMachineDataLib;
using CategoryTheoryLib;
using DataBaseLib;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using RenderHelper = GuiLib.RenderHelper;
using Toggle = UnityEngine.UI.Toggle;

namespace MosaicStateLib
{
	public class MosaicSceneHierarchy : StateMachineDataLib.SceneHierarchy
	{
		readonly GameObject CenterGameObject;
		readonly GameObject GridGameObject;
		readonly GameObject GridCenterGameObject;
		readonly MosaicCanvas GuiCanvas;
		readonly MosaicCanvas SceneCanvas;
		Matrix4x4 GridWorldToLocalMatrix;
		Matrix4x4 GridLocalToWorldMatrix;

		public MosaicSceneHierarchy(LevelData levelData)
		{
			GuiCanvas  = MosaicCanvas.Find();

			CenterGameObject = RenderHelper.Find("CenterGameObject");
			CenterGameObject.transform.localPosition = new Vector3(0f, 0f, GridConer.z);
			CenterGameObject.transform.localScale    = StateMachineDataLib.SceneHierarchy.GridScale;

			SceneCanvas = MosaicCanvas.Find("SceneMosaicCanvasPref");
			SceneCanvas.SetRealSize();

			// This has to run before GridGameObject is created, because GridGameObject's local
			// position is read from GridConer.
			GridHelper.SetGridConer(this, levelData.LevelGrid.RowCount, levelData.LevelGrid.ColumnCount);

			GridCenterGameObject = RenderHelper.CreateEmptyGameObject("GridCenterGameObject");
			GridCenterGameObject.transform.SetParent(CenterGameObject.transform);
			GridCenterGameObject.transform.localPosition = Vector3.zero;
			GridCenterGameObject.transform.localScale    = RenderHelper.FloatToScale(1f);

			GridGameObject = RenderHelper.CreateEmptyGameObject("GridGameObject");
			GridGameObject.transform.SetParent(GridCenterGameObject.transform);
			GridGameObject.transform.localPosition = GridConer;
			GridGameObject.transform.localScale    = RenderHelper.FloatToScale(1f);
		}

		public Transform GridGameObjectTransform { get { return GridGameObject.transform; } }
		public Transform CenterGameObjectTransform { get { return CenterGameObject.transform; } }
		public Transform GridCenterGameObjectTransform { get { return GridCenterGameObject.transform; } }

		public Index2<LevelGrid> MousePositionToCellCoord(Vector3 mousePosition)
		{
			// Only the ray origin is used: the point on the camera's near plane under the mouse.
			// It is then converted into grid-local space and mapped to a cell.
			var ray = this.Camera.ScreenPointToRay(mousePosition);
			var position = ray.origin;
			var localPosition = WorldPositionToLocalPosition(position);
			return GridHelper.ToCoord(localPosition);
		}

		public Vector3 WorldPositionToLocalPosition(Vector3 position)
		{
			// The w component is set to 1, so the matrix's translation is applied. Converting the
			// result back to Vector3 drops w.
			return GridWorldToLocalMatrix * (new Vector4(position.x, position.y, position.z, 1f));
		}

		public Vector3 LocalPositionToWorldPosition(Vector3 position)
		{
			return GridLocalToWorldMatrix * (new Vector4(position.x, position.y, position.z, 1f));
		}

		public void SetGridCenterGameObjectPosition(Vector3 position, Vector3 scale)
		{
			GridCenterGameObject.transform.localPosition = position;
			GridCenterGameObject.transform.localScale    = scale;

			// The matrices are read after the transform changes, so they include the new position
			// and scale. Later conversions use these cached copies until the next call.
			GridWorldToLocalMatrix = GridGameObject.transform.worldToLocalMatrix;
			GridLocalToWorldMatrix = GridGameObject.transform.localToWorldMatrix;
		}
	}
}
