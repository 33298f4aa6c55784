/*
 * Wraps a GUI GameObject as an IGameObjectGui. Create instantiates the Gui/FxPanelGui prefab and
 * parents it to a canvas, while Find wraps an existing object named FxPanelGui instead of creating
 * one.
 */
using GuiLib;
using UnityEngine;

namespace MosaicStateLib
{
    public class FxPanelGui
    {
        public readonly IGameObjectGui Base;
        public FxPanelGui(IStateMachineGf stateMachineGf, GameObject gameObject)
        {
            Base = stateMachineGf.CreateGameObjectGui(gameObject);
        }

        public static FxPanelGui Create(IStateMachineGf stateMachineGf, GameObject canvas)
        {
            var createGameObject = RenderHelper.CreateGameObject("Gui/FxPanelGui");
            var fxPanelGui = new FxPanelGui(stateMachineGf, createGameObject);
            fxPanelGui.SetParent(canvas);
            return fxPanelGui;
        }
        public static FxPanelGui Find(IStateMachineGf stateMachineGf)
        {
            // Each call builds a new wrapper around the found object.
            var createGameObject = RenderHelper.Find("FxPanelGui");
            return new FxPanelGui(stateMachineGf, createGameObject);
        }

        private void SetParent(GameObject go)
        {
            Base.SetParent(go);
        }
    }
}
