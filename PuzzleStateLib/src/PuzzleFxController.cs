/*
 * Base fx controller for puzzles. GetFxProcessRender asks the derived class first, then falls back
 * to the shared fireworks, dummy and timeout renders, and throws on any other process type.
 * Fireworks spawns an effect under the grid manager's center object.
 */
using GuiLib;
using StateMachineDataLib;
using System;
using UnityEngine;
using UtilsLib;
using MosaicStateLib;

namespace PuzzleStateLib
{
    internal abstract class PuzzleFxController<TPuzzleGridManager> : FxController, IFireworkFxController where TPuzzleGridManager : IPuzzleGridManager
    {
        protected readonly TPuzzleGridManager GridManager;
        protected readonly IStateMachineSm StateMachineSm;
        
        private readonly System.Random Random = new System.Random();

        protected PuzzleFxController(IStateMachineSm stateMachineSm, TPuzzleGridManager puzzle2GridManager)
        {
            StateMachineSm = stateMachineSm;
            GridManager = puzzle2GridManager;
        }

        public abstract FxProcessRender GetPuzzleFxProcessRender(FxProcess fxProcess);

        /// <summary>
        /// Any non-null render from the derived class wins, so a subclass can override the handling
        /// of the shared types too.
        /// </summary>
        public override FxProcessRender GetFxProcessRender(FxProcess fxProcess)
        {
            FxProcessRender fxProcessRender = GetPuzzleFxProcessRender(fxProcess);

            if (fxProcessRender != null)
            {
                return fxProcessRender;
            }

            if (fxProcess is FireworksFxProcess)
            {
                return new FireworksFxProcessRender(this, fxProcess as FireworksFxProcess);
            }
            if (fxProcess is DummyFxProcess)
            {
                return new DummyFxProcessRender(fxProcess as DummyFxProcess);
            }
            if (fxProcess is TimeoutFxProcess)
            {
                return new TimeoutFxProcessRender(fxProcess as TimeoutFxProcess);
            }

            throw new Exception(
                $"Unknown stateFxProcess {fxProcess.GetType().Name.Envelope()}");
        }

        /// <summary>
        /// The x offset comes from NextDouble mapped between -3 and 3 and the y offset between -2
        /// and 2, with z fixed at -2. The position is relative to the center object's transform.
        /// This uses its own Random, not the one passed to progress construction.
        /// </summary>
        public IFxObject Fireworks(int type)
        {
            Vector3 newPosition = new Vector3((float)Random.NextDouble().Interpolate(-3.0f, 3.0f),
                (float)Random.NextDouble().Interpolate(-2.0f, 2.0f), -2.0f);
            return MosaicF3DHelper.CreateFireworks(type, GridManager.GetCenterGameObject().transform, newPosition);
        }
    }
}
