/*
 * Schedules the visual effects produced by a move. Each FxProcess in a MoveResult is turned into
 * an FxProcessRender by a subclass and linked to the renders of the processes it waits for. Each
 * frame, every render is advanced through WaitForStart, InProcess, NeedDestroy and Destroyed.
 * Destroyed renders then leave the list, and InProcess tells callers whether any render is still
 * unfinished.
 */
using GuiLib;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace StateMachineDataLib
{
  public abstract class FxController
  {
    public abstract FxProcessRender GetFxProcessRender(FxProcess fxProcess);

    public abstract void Execute(FxProcess fxProcess);

    private readonly List<FxProcessRender> FxProcessRenderList = new List<FxProcessRender>();

    protected FxController()
    {
    }

    public void Execute(MoveResult moveResult)
    {
      // Processes are added in MoveResult order, so a dependency is linked only if its render is
      // already in the list; one added later is not found.
      foreach (FxProcess traverseFxProcess in moveResult.TraverseFxProcess())
        this.Add(this.GetFxProcessRender(traverseFxProcess));
    }

    protected void Add(FxProcessRender fxProcessRender)
    {
      // Finds the first existing render whose process reports it can stack with the new one; that
      // render is replaced further down.
      FxProcessRender fxProcessRender1 = this.FxProcessRenderList.FirstOrDefault<FxProcessRender>((Func<FxProcessRender, bool>) (f => f.StateFxProcess.IsStakable(fxProcessRender.StateFxProcess)));
      foreach (FxProcess fxProcess1 in fxProcessRender.StateFxProcess.TraverseFxProcess())
      {
        FxProcess fxProcess = fxProcess1;
        // Dependencies are matched by reference identity, not by value equality.
        FxProcessRender fxProcessRender2 = this.FxProcessRenderList.FirstOrDefault<FxProcessRender>((Func<FxProcessRender, bool>) (f => object.ReferenceEquals((object) f.StateFxProcess, (object) fxProcess)));
        if (fxProcessRender2 != null)
          fxProcessRender.StartAfterRender.Add(fxProcessRender2);
      }
      // The replaced render hands its wait list to the new one and is flagged Removed, which makes
      // IsFinished true, so renders waiting on it stop waiting.
      if (fxProcessRender1 != null)
      {
        foreach (FxProcessRender fxProcessRender3 in fxProcessRender1.StartAfterRender)
          fxProcessRender.StartAfterRender.Add(fxProcessRender3);
        this.FxProcessRenderList.Remove(fxProcessRender1);
        fxProcessRender1.Removed = true;
      }
      this.FxProcessRenderList.Add(fxProcessRender);
    }

    public void OnUpdate(float elapse)
    {
      foreach (FxProcessRender fxProcessRender in this.FxProcessRenderList)
        this.OnUpdate(elapse, fxProcessRender);
      this.FxProcessRenderList.RemoveAll((Predicate<FxProcessRender>) (fx => fx.IsDestroyed()));
    }

    private void OnUpdate(float elapse, FxProcessRender fxProcessRender)
    {
      switch (fxProcessRender.State)
      {
        case FxProcessRender.StateType.WaitForStart:
          // A render with an empty wait list starts on its first update, and OnUpdateProcess(0)
          // runs at once so it can act, or even end, on the same frame.
          if (!fxProcessRender.StartAfterRender.All<FxProcessRender>((Func<FxProcessRender, bool>) (process => process.IsFinished())))
            break;
          fxProcessRender.State = FxProcessRender.StateType.InProcess;
          fxProcessRender.OnStartProcess();
          fxProcessRender.OnUpdateProcess(0.0f);
          break;
        case FxProcessRender.StateType.InProcess:
          // Time is advanced before OnUpdateProcess so the subclass sees time that includes this
          // frame.
          fxProcessRender.OnUpdate(elapse);
          fxProcessRender.OnUpdateProcess(elapse);
          break;
        case FxProcessRender.StateType.NeedDestroy:
          // The state is set to Destroyed before the hook runs, and removal from the list happens
          // after the loop in the public OnUpdate.
          fxProcessRender.State = FxProcessRender.StateType.Destroyed;
          fxProcessRender.OnDestroyProcess();
          break;
      }
    }

    public void OnCheatGui(bool cheatKeyPressed)
    {
      // Uses GUILayout, so this only works when called during Unity's OnGUI pass.
      GUILayout.Label(string.Format("proc: {0}", (object) this.FxProcessRenderList.Count));
      if (!cheatKeyPressed)
        return;
      foreach (FxProcessRender fxProcessRender in this.FxProcessRenderList)
        GUILayout.Label(string.Format("   {0}", (object) fxProcessRender.GetType()));
    }

    public bool InProcess() => this.FxProcessRenderList.Any<FxProcessRender>((Func<FxProcessRender, bool>) (process => !process.IsFinished()));
  }
}
