/*
 * Forwards a cell refresh to the controller's RefreshCell with the coordinate, animation and sound
 * flags. Destruction is requested first and the refresh follows in the same start call, so no work
 * remains for later updates.
 */
namespace MosaicStateLib
{
    public class RefreshCellFxProcessRender : MosaicFxProcessRender
    {
        private readonly RefreshCellFxProcess RefreshCellStateFxProcess;

        public RefreshCellFxProcessRender(IMosaicFxController mosaicFxController, RefreshCellFxProcess stateFxProcess)
            : base(mosaicFxController, stateFxProcess)
        {
            RefreshCellStateFxProcess = stateFxProcess;
        }

        public override void OnStartProcess()
        {
            SetNeedDestroy();
            MosaicFxController.RefreshCell(RefreshCellStateFxProcess.CellCoord, RefreshCellStateFxProcess.Animation, RefreshCellStateFxProcess.PlaySound);
        }

        public override void OnUpdateProcess(float elapse)
        {
           
        }

        public override void OnDestroyProcess()
        {
           
        }
    }
}
