/*
 * Wraps one fade panel GameObject, got either by finding an existing scene object by name or by
 * instantiating a prefab and parenting it under a canvas. Show turns the panel visible, and Showed
 * lets callers poll until the visibility value has fully reached one.
 */
using GuiLib;
using InterfacesLib;
using UnityEngine;

namespace StateMachineDataLib
{
    public class BlackFadePanelGui : FadePanelGui, IBlackFadePanelGui
    {
        protected BlackFadePanelGui(IStateMachineGf stateMachineGf, GameObject gameObject) : base(stateMachineGf, gameObject)
        {
            // The order matters: visible is set first, with the second flag, and hidden is set
            // after it; 4.0 is the speed the visibility value moves at.
            VisibleValue.Set(true, true);
            VisibleValue.Set(false);
            VisibleValue.SetSpeed(4.0f);
        }

        /// <summary>
        /// Builds no new object; it wraps whatever GameObject the lookup returns.
        /// </summary>
        public static BlackFadePanelGui Find(IStateMachineGf stateMachineGf)
        {
            GameObject gameObject = RenderHelper.Find("BlackZtmPanelGui");
            return new BlackFadePanelGui(stateMachineGf, gameObject);
        }

        public static BlackFadePanelGui Create(IStateMachineGf stateMachineGf, GameObject canvas)
        {
            GameObject gameObject = RenderHelper.CreateGameObject("Gui/BlackZtmPanelGui");
            var result = new BlackFadePanelGui(stateMachineGf, gameObject);
            result.SetParent(canvas);
            return result;
        }

        public void Show()
        {
            SetVisible(true, false);
        }

        /// <summary>
        /// True only once the visibility value has reached exactly one, so it stays false for the
        /// whole time after Show while the value is still rising.
        /// </summary>
        public bool Showed()
        {
            return VisibleValue.IsOne();
        }
    }
}
