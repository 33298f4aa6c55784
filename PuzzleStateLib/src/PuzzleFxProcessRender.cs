/*
 * Generic render that, when started, passes its process back to the controller's Execute and then
 * asks to be destroyed once more than Duration seconds have passed.
 */
using StateMachineDataLib;

namespace PuzzleStateLib
{
    internal class PuzzleFxProcessRender<TPuzzleGridManager> : FxProcessRender where TPuzzleGridManager : IPuzzleGridManager
    {
        private const float Duration = 0.5f;

        private readonly PuzzleFxController<TPuzzleGridManager> PuzzleFxController; 
        
        private float Time = 0.0f;

        public PuzzleFxProcessRender(PuzzleFxController<TPuzzleGridManager> puzzleFxController, FxProcess stateFxProcess) : base(stateFxProcess)
        {
            PuzzleFxController = puzzleFxController;
        }

        public override void OnStartProcess()
        {
            PuzzleFxController.Execute(StateFxProcess);
        }

        public override void OnUpdateProcess(float elapse)
        {
            Time += elapse;
            // The comparison is strict, so with an elapse of 0.2 per update, Time is 0.6 and
            // destruction is requested on the third update.
            if (Time > Duration)
            {
                SetNeedDestroy();
            }
        }

        public override void OnDestroyProcess()
        {
            // nothing
        }
    }
}
