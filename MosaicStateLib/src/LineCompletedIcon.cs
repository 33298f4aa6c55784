/*
 * Shows a small white icon beside a finished row or column, and fades it in and out at a fixed
 * speed.
 */
using GuiLib;
using UnityEngine;
using UtilsLib;
using StateMachineDataLib;

namespace MosaicStateLib
{
    public class LineCompletedIcon : IRender
    {
        readonly MosaicEyeController MosaicEyeController;
        readonly MoveableBool Visible = new MoveableBool(false);
        readonly GameObject GameObject;
        readonly SpriteRenderer SpriteRenderer;
        public readonly int Index;

        public LineCompletedIcon(LineType lineType, int index, Transform gridGameObjectTransform, MosaicEyeController mosaicEyeController)
        {
            Index = index;
            MosaicEyeController = mosaicEyeController;

            GameObject = RenderHelper.CreateGameObject("Gameplay/LineCompletedIconPref");
            GameObject.transform.SetParent(gridGameObjectTransform);

            GameObject.transform.localPosition = GridHelper.GetLineCompletedIconPosition(lineType, index, GridHelper.LayerLineCompletedIcon);
            // Placed at GridHelper's fixed off-axis coordinates on the completed-icon layer and
            // scaled to 0.4.
            GameObject.transform.localScale = RenderHelper.FloatToScale(0.4f);

            SpriteRenderer = GameObject.GetComponent<SpriteRenderer>();
            Visible.SetSpeed(2f, 2f);
        }
        public bool Destroyed { get; private set; }
        public void OnUpdate(float elapse)
        {
            Visible.OnUpdate(elapse);
            // Alpha is the fade times the shared BorderAlpha. Unlike GroupProgressRender, the
            // object stays active when fully faded and is only transparent.
            SpriteRenderer.color = RenderHelper.WhiteColor(Visible.ValueFloat * MosaicEyeController.BorderAlpha);
        }
        public void Destroy()
        {
            // The Destroyed guard makes the GameObject be destroyed once even if Destroy is called
            // again.
            if (!Destroyed)
            {
                RenderHelper.DestroyGameObject(GameObject);
                Destroyed = true;
            }
        }
        public void SetVisible(bool visible)
        {
            Visible.Set(visible);
        }
    }
}
