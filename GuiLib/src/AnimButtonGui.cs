/*
 * Adds animation to a button by pairing ButtonGui with an AnimMixin. Each update runs the button's
 * own update first and then the mixin's hover handling. Clicks that pass through ClickableGui's
 * click path fire the mixin's click trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using UtilsLib;
using InterfacesLib;

namespace GuiLib
{
    class AnimButtonGui : ButtonGui, IAnimButtonGui
    {
        readonly AnimMixin AnimMixin;

        public AnimButtonGui(IStateMachineSm soundManager, GameObject gameObject) : base(soundManager, gameObject)
        {
            AnimMixin = new AnimMixin(this);
        }

        public override void OnUpdate(float elpase)
        {
            base.OnUpdate(elpase);
            AnimMixin.OnUpdate(elpase);
        }
       
        public void ShowAnimation()
        {
            AnimMixin.ShowAnimation();
        }

        public void SetDrawOnTop(bool drawOnTop)
        {
            AnimMixin.SetDrawOnTop(drawOnTop);
        }

        protected override void OnClickVirt()
        {
            AnimMixin.OnClickVirt();
        }
    }
}
