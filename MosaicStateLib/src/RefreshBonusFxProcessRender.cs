/*
 * Applies a bonus state change in one step: OnStartProcess passes the type and state to the
 * controller's RefreshBonus, requests destruction and plays the Pick sound only when PickSound is
 * set. Later updates do nothing.
 */
using StateMachineDataLib;

namespace MosaicStateLib
{
    public class RefreshBonusFxProcessRender : FxProcessRender
    {
        private readonly RefreshBonusFxProcess RefreshBonusFxProcess;
        private readonly IMosaicFxController MosaicFxController;

        public RefreshBonusFxProcessRender(IMosaicFxController mosaicFxController, RefreshBonusFxProcess stateFxProcess)
            : base(stateFxProcess)
        {
            RefreshBonusFxProcess = stateFxProcess;
            MosaicFxController = mosaicFxController;
        }

        public override void OnStartProcess()
        {
            MosaicFxController.RefreshBonus(RefreshBonusFxProcess.BonusType, RefreshBonusFxProcess.BonusState);
            SetNeedDestroy();
            // The sound call after SetNeedDestroy still runs within this same method.
            if (RefreshBonusFxProcess.PickSound)
                MosaicFxController.StateMachineSm.PlaySound(InterfacesLib.SoundType.Pick);
        }

        public override void OnUpdateProcess(float elapse)
        {
            
        }

        public override void OnDestroyProcess()
        {
           
        }
    }
}
