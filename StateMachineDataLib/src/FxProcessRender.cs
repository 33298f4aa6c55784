/*
 * Base for the runtime side of an FxProcess, holding its state, accumulated time and the renders
 * it waits for. Subclasses implement the three hooks and call Finish or SetNeedDestroy, while
 * FxController makes the other state changes.
 */
using System.Collections.Generic;

namespace StateMachineDataLib
{
  public abstract class FxProcessRender
  {
    public readonly FxProcess StateFxProcess;
    public bool Removed;
    private bool Finished;
    public FxProcessRender.StateType State;
    protected float Time;
    public readonly List<FxProcessRender> StartAfterRender = new List<FxProcessRender>();

    protected FxProcessRender(FxProcess stateFxProcess)
    {
      this.StateFxProcess = stateFxProcess;
      this.State = FxProcessRender.StateType.WaitForStart;
    }

    public void OnUpdate(float elapse) => this.Time += (float) elapse;

    public bool IsDestroyed() => this.State == FxProcessRender.StateType.Destroyed;

    protected void Finish() => this.Finished = true;

    protected void SetNeedDestroy() => this.State = FxProcessRender.StateType.NeedDestroy;

    /// <summary>
    /// Counts as finished after an explicit Finish, after destruction, or after being replaced by a
    /// stacking render, so waiters can start before this render is destroyed if Finish was called.
    /// </summary>
    public bool IsFinished() => this.Finished || this.State == FxProcessRender.StateType.Destroyed || this.Removed;

    public abstract void OnStartProcess();

    public abstract void OnUpdateProcess(float elapse);

    public abstract void OnDestroyProcess();

    public enum StateType
    {
      WaitForStart,
      InProcess,
      NeedDestroy,
      Destroyed,
    }
  }
}
