/*
 * Applies a panel value change. OnStartProcess passes the bonus type and value to the controller's
 * RefreshPanel with the third argument fixed to true, may play a sound and requests destruction,
 * so later updates do nothing.
 */
using DataBaseLib;
using InterfacesLib;
using StateMachineDataLib;

namespace MosaicStateLib
{
    public class RefreshPanelFxProcessRender : MosaicFxProcessRender
    {
        private readonly RefreshPanelFxProcess RefreshPanelStateFxProcess;

        public RefreshPanelFxProcessRender(IMosaicFxController mosaicFxController, RefreshPanelFxProcess stateFxProcess)
            : base(mosaicFxController, stateFxProcess)
        {
            RefreshPanelStateFxProcess = stateFxProcess;
        }

        public override void OnStartProcess()
        {
            MosaicFxController.RefreshPanel(RefreshPanelStateFxProcess.BonusType, RefreshPanelStateFxProcess.Value, true);
            // With PickSound set, only PlusMove and RemoveCount play the Coin sound; any other
            // bonus type stays silent, and without PickSound no sound plays at all.
            if (RefreshPanelStateFxProcess.PickSound)
            {
                if (RefreshPanelStateFxProcess.BonusType == BonusType.PlusMove)
                    MosaicFxController.StateMachineSm.PlaySound(SoundType.Coin);
                if (RefreshPanelStateFxProcess.BonusType == BonusType.RemoveCount)
                    MosaicFxController.StateMachineSm.PlaySound(SoundType.Coin);
            }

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
