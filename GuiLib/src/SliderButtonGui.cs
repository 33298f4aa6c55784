/*
 * A slider handle that also reports hover while ForceOver is set; SliderController sets that flag
 * for the whole drag.
 */
using InterfacesLib;
using UnityEngine;

namespace GuiLib
{
    internal class SliderButtonGui : ButtonGui
    {
        public bool ForceOver;

        public SliderButtonGui(IStateMachineSm soundManager, GameObject gameObject)
            : base(soundManager, gameObject)
        {
        }

        public override bool GetOver()
        {
            return base.GetOver() || ForceOver;
        }
    }
}
