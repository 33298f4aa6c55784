/*
 * Wraps a panel object whose visibility is a moving boolean value that fades it in and out.
 * SetVisible sets the target, and each OnUpdate advances the value, copies it into the canvas
 * group alpha and keeps the object inactive while the value is zero. Find takes an existing scene
 * object and Create builds one from a prefab and parents it to a canvas. Subclasses override
 * OnShow to react when the value reaches its full state.
 */
namespace StateMachineDataLib
{
    using GuiLib;
    using UnityEngine;
    using UnityEngine.UI;
    using UtilsLib;

    public class FadePanelGui
    {
        protected FadePanelGui(IStateMachineGf stateMachineGf, GameObject gameObject)
        {
            this.Base = stateMachineGf.CreateGameObjectGui(gameObject);
            // Sets how fast the visibility value moves toward its target on each OnUpdate.
            this.VisibleValue.SetSpeed(3f);
            // Starts inactive; the first OnUpdate after SetVisible(true) reactivates it.
            this.Base.SetActive(false);
        }

        public static FadePanelGui Find(IStateMachineGf stateMachineGf)
        {
            GameObject gameObject = RenderHelper.Find("ZtmPanelGui");
            return new FadePanelGui(stateMachineGf, gameObject);
        }

        public static FadePanelGui Create(IStateMachineGf stateMachineGf, GameObject canvas)
        {
            GameObject gameObject = RenderHelper.CreateGameObject("Gui/ZtmPanelGui");
            FadePanelGui panel = new FadePanelGui(stateMachineGf, gameObject);
            panel.SetParent(canvas);
            return panel;
        }

        public void SetParent(GameObject go)
        {
            this.Base.SetParent(go);
        }

        public void OnUpdate(float elapse)
        {
            this.VisibleValue.OnUpdate(elapse);
            this.Base.SetCanvasGroupAlpha(this.VisibleValue.ValueFloat);
            // Active whenever the value is above zero, so a fade-out stays visible until it
            // reaches zero.
            this.Base.SetActive(this.VisibleValue.NoZero());

            // Runs on the frame the value reaches its full state, not on every frame it stays
            // there.
            if (this.VisibleValue.IsOneVersion.BecomeTrue())
            {
                this.OnShow();
            }
        }

        public void SetVisible(bool visible, bool skip = false)
        {
            // A true skip passes through to MoveableBool.Set along with the target.
            this.VisibleValue.Set(visible, skip);
        }

        protected virtual void OnShow()
        {
        }

        private readonly IGameObjectGui Base;
        protected readonly MoveableBool VisibleValue = new MoveableBool(false);
    }
}
