/*
 * Pairs a state-side process that carries a completed line (row or column, index, zen result) with
 * a render that forwards those values once to IMosaicFxController.SetLineCompletedIcon when
 * started and then asks to be destroyed. Update and destroy do nothing.
 */
using GuiLib;
using StateMachineDataLib;

namespace MosaicStateLib
{
    public class ZenLineCompleteFxProcess : FxProcess
    {
        public readonly LineType LineType;
        public readonly int Index;
        public readonly ZenResult ZenResult;

        public ZenLineCompleteFxProcess(LineType lineType, int index, ZenResult zenResult)
            : base(GroupType.CompleteGroup)
        {
            LineType = lineType;
            Index = index;
            ZenResult = zenResult;
        }
    }

    public class ZenLineCompleteFxProcessRender : MosaicFxProcessRender
    {
        private readonly ZenLineCompleteFxProcess ZenLineCompleteFxProcess;

        public ZenLineCompleteFxProcessRender(IMosaicFxController mosaicFxController, ZenLineCompleteFxProcess stateFxProcess)
            : base(mosaicFxController, stateFxProcess)
        {
            ZenLineCompleteFxProcess = stateFxProcess;
        }

        public override void OnStartProcess()
        {
            MosaicFxController.SetLineCompletedIcon(ZenLineCompleteFxProcess.LineType, ZenLineCompleteFxProcess.Index, ZenLineCompleteFxProcess.ZenResult);
            // Requested at start, so the render lives only for this one call; the icon it sets is
            // left to the controller.
            SetNeedDestroy();
        }

        public override void OnUpdateProcess(float elapse)
        {
            
        }

        public override void OnDestroyProcess()
        {
            
        }
    }
}
