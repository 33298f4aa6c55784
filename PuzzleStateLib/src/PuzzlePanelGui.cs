/*
 * Wraps the scene object named PuzzlePanelGui and exposes its PuzzleFrame child as a public GUI
 * object. The root wrapper stays private, and instances are created only through Find.
 */
using UnityEngine;
using GuiLib;

namespace PuzzleStateLib
{
    internal class PuzzlePanelGui
    {
        private readonly IGameObjectGui Base;
        public readonly IGameObjectGui PuzzleFrame;

        private PuzzlePanelGui(IStateMachineGf stateMachineGf, IStateMachineStpSmLoc stateMachineStpSmLoc, GameObject gameObject)
        {
            Base = stateMachineGf.CreateGameObjectGui(gameObject);
            PuzzleFrame = stateMachineGf.CreateGameObjectGui(Base.GetChild("PuzzleFrame"));
        }

        public static PuzzlePanelGui Find(IStateMachineGf stateMachineGf, IStateMachineStpSmLoc stateMachineStpSmLoc)
        {
            var gameObject = RenderHelper.Find("PuzzlePanelGui");
            return new PuzzlePanelGui(stateMachineGf, stateMachineStpSmLoc, gameObject);
        }
    }
}
