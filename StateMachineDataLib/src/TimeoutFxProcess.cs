/*
 * Effect step that carries only a wait length and a group.
 */
namespace StateMachineDataLib
{
  public class TimeoutFxProcess : FxProcess
  {
    public readonly float Timeout;

    public TimeoutFxProcess(float timeout, FxProcess.GroupType group)
      : base(group) => this.Timeout = timeout;
  }
}
