/*
 * Marks a bonus as selected. OnStartProcess hands the process's BonusType to the controller's
 * SelectBonus and requests destruction at once, so the render's work is a single start call and
 * its update and destroy hooks stay empty.
 */
using GuiLib;
using StateMachineDataLib;

namespace MosaicStateLib
{
    public class RefreshBonusSelectionFxProcessRender : FxProcessRender
    {
        private readonly RefreshBonusSelectionFxProcess RefreshBonusSelectionStateFxProcess;
        private readonly IMosaicFxController MosaicFxController;

        public RefreshBonusSelectionFxProcessRender(IMosaicFxController mosaicFxController, RefreshBonusSelectionFxProcess stateFxProcess)
            : base(stateFxProcess)
        {
            RefreshBonusSelectionStateFxProcess = stateFxProcess;
            MosaicFxController = mosaicFxController;
        }

        public override void OnStartProcess()
        {
            MosaicFxController.SelectBonus(RefreshBonusSelectionStateFxProcess.BonusType);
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
