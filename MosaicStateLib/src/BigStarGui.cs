/*
 * Wraps a star frame object and its "BigStarIcon" child image so the win panel can fade that
 * single icon in by setting its canvas group alpha.
 */
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using StateMachineDataLib;
using UnityEngine;
using UnityEngine.UI;

namespace MosaicStateLib
{
    public class BigStarGui
    {
        private readonly IGameObjectGui BaseGui;
        public readonly IImageGui BigStarIcon;

        public BigStarGui(IStateMachineGf stateMachineGf, GameObject gameObject)
        {
            BaseGui = stateMachineGf.CreateGameObjectGui(gameObject);
            BigStarIcon = stateMachineGf.CreateImageGui(BaseGui.GetChild("BigStarIcon"));
        }

        public void SetAlpha(float alpha)
        {
            BigStarIcon.SetCanvasGroupAlpha(alpha);
        }
    }
}
