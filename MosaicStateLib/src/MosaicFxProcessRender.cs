/*
 * Abstract base for FxProcessRender types that also need an IMosaicFxController, which it stores
 * for subclasses.
 */
using StateMachineDataLib;

namespace MosaicStateLib
{
    public abstract class MosaicFxProcessRender : FxProcessRender
    {
        protected readonly IMosaicFxController MosaicFxController;
        protected MosaicFxProcessRender(IMosaicFxController mosaicFxController, FxProcess stateFxProcess) : base(stateFxProcess)
        {
            MosaicFxController = mosaicFxController;
        }
    }
}
