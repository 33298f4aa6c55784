/*
 * Wraps one sublevel marker in the win panel, holding three child images Star1 to Star3. SetStar
 * shows only the image whose number matches the given count and hides the others, so 0 or any
 * value above 3 leaves all three hidden. SetAlpha fades all three together, which the win panel
 * uses for the fade-in of the current sublevel.
 */
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using StateMachineDataLib;
using UnityEngine;
using UnityEngine.UI;

namespace MosaicStateLib
{
    public class WinLevelGui
    {
        private readonly IGameObjectGui BaseGameObjectGui;
        private readonly IImageGui Star1;
        private readonly IImageGui Star2;
        private readonly IImageGui Star3;
        private int Star;

        public WinLevelGui(int star, IStateMachineGf stateMachineGf, IStateMachineRnd stateMachineRnd, GameObject gameObject)
        {
            BaseGameObjectGui = stateMachineGf.CreateGameObjectGui(gameObject);
            Star1 = stateMachineGf.CreateImageGui(BaseGameObjectGui.GetChild("Star1"));
            Star2 = stateMachineGf.CreateImageGui(BaseGameObjectGui.GetChild("Star2"));
            Star3 = stateMachineGf.CreateImageGui(BaseGameObjectGui.GetChild("Star3"));
            SetStar(star);
        }

        public void SetStar(int star)
        {
            Star = star;
            // These are alternative images, not a cumulative row: star 2 activates only Star2.
            Star1.SetActive(star == 1);
            Star2.SetActive(star == 2);
            Star3.SetActive(star == 3);
        }

        public void SetAlpha(float alpha)
        {
            Star1.SetCanvasGroupAlpha(alpha);
            Star2.SetCanvasGroupAlpha(alpha);
            Star3.SetCanvasGroupAlpha(alpha);
        }
    }
}
