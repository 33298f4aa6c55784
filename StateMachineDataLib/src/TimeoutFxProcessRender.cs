/*
 * Runtime for TimeoutFxProcess that does nothing but wait until accumulated Time reaches Timeout
 * and then request destruction.
 */
namespace StateMachineDataLib
{
  public class TimeoutFxProcessRender : FxProcessRender
  {
    private readonly TimeoutFxProcess TimeoutStateFxProcess;

    public TimeoutFxProcessRender(TimeoutFxProcess stateFxProcess)
      : base((FxProcess) stateFxProcess) => this.TimeoutStateFxProcess = stateFxProcess;

    public override void OnStartProcess()
    {
    }

    public override void OnUpdateProcess(float elapse)
    {
      // A Timeout of 0 ends on the start call made with elapse 0, since 0 < 0 is false.
      if ((double) this.Time < (double) this.TimeoutStateFxProcess.Timeout)
        return;
      this.SetNeedDestroy();
    }

    public override void OnDestroyProcess()
    {
    }
  }
}
