/*
 * Creates and owns one sprite object that frames a single grid line, choosing a vertical prefab
 * for columns and a horizontal one for every other line type, lets callers tint it, and releases
 * it at most once.
 */
using CategoryTheoryLib;
using GuiLib;
using InterfacesLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;

namespace MosaicStateLib
{
    public class LineFrame : IRender
    {
        /// <summary>
        /// Set only after the object has been released, so later Destroy calls return at the guard
        /// and do nothing.
        /// </summary>
        public bool Destroyed { get; private set; }
        readonly GameObject GameObject;
        readonly SpriteRenderer SpriteRenderer;
        readonly MosaicEyeController MosaicEyeController;

        public LineFrame(
            LineType lineType,
            int index,
            Transform gridGameObjectTransform,
            MosaicEyeController mosaicEyeController)
        {
            MosaicEyeController = mosaicEyeController;
            // The prefab path is "Gameplay/" plus a name picked by line type; any value other than
            // Column gets the horizontal prefab.
            GameObject = RenderHelper.CreateGameObject(
                "Gameplay/" +
                (
                    lineType == LineType.Column ?
                        "LineFrameVerticalPref" :
                        "LineFrameHorisontalPref"
                )
            );
            // Parenting comes first so the local position and scale set next are relative to the
            // grid transform.
            GameObject.transform.SetParent(gridGameObjectTransform);
            GameObject.transform.localPosition = GridHelper.GetLineFramePosition(lineType, index, 0);
            GameObject.transform.localScale = RenderHelper.FloatToScale(1);
            // Cached once; SetColor relies on the prefab carrying a SpriteRenderer component.
            SpriteRenderer = GameObject.GetComponent<SpriteRenderer>();
        }

        public void SetColor(Color color)
        {
            SpriteRenderer.color = color;
        }

        public void Destroy()
        {
            if(Destroyed) return;
            RenderHelper.DestroyGameObject(GameObject);
            Destroyed = true;
        }
    }
}
