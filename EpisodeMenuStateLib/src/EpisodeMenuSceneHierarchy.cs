/*
 * Prepares the episode menu scene by creating the mosaic canvas and placing CenterGameObject at x
 * and y zero and at GridConer's z, scaled by GridScale.
 */
using GuiLib;
using StateMachineDataLib;
using UnityEngine;

namespace EpisodeMenuStateLib
{
    public class EpisodeMenuSceneHierarchy : SceneHierarchy
    {
        public readonly MosaicCanvas Canvas;
        public readonly GameObject CenterGameObject;

        public EpisodeMenuSceneHierarchy()
        {
            Canvas = MosaicCanvas.Create();
            CenterGameObject = RenderHelper.Find("CenterGameObject");
            CenterGameObject.transform.localPosition = new Vector3(0,0, GridConer.z);
            CenterGameObject.transform.localScale = GridScale;
        }
    }
}
