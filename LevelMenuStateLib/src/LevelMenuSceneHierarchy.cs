/*
 * Sets up the level menu scene. It creates a mosaic canvas and finds CenterGameObject by name,
 * placing it at x 0, y 0 and GridConer's z, scaled by the shared SceneHierarchy.GridScale.
 */
using StateMachineDataLib;
using UnityEngine;
using GuiLib;

namespace LevelMenuStateLib
{
    public class LevelMenuSceneHierarchy: SceneHierarchy
    {
        public readonly MosaicCanvas Canvas;
        public readonly GameObject CenterGameObject;

        #region create
        public LevelMenuSceneHierarchy()
        {
            Canvas = MosaicCanvas.Create();
            CenterGameObject = RenderHelper.Find("CenterGameObject");
            CenterGameObject.transform.localPosition = new Vector3(0,0, GridConer.z);
            CenterGameObject.transform.localScale = SceneHierarchy.GridScale;
        }
        #endregion
    }
}
