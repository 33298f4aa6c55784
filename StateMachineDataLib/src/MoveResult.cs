/*
 * Collects the effect processes, mistake count and Unable flag produced by one move, in insertion
 * order, for FxController.Execute to read. AddAfterLast chains a process after whichever one was
 * added just before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace StateMachineDataLib
{
  public class MoveResult
  {
    public int MistakeCount;
    public bool Unable;
    private FxProcess LastFxProcess;
    private readonly List<FxProcess> FxProcessList = new List<FxProcess>();

    public T Add<T>(T fxProcess) where T : FxProcess
    {
      this.LastFxProcess = (FxProcess) fxProcess;
      this.FxProcessList.Add((FxProcess) fxProcess);
      return fxProcess;
    }

    /// <summary>
    /// The previous last process is captured before Add overwrites it. Example: Add(a) followed by
    /// AddAfterLast(b) makes b wait on a, while a first call adds no dependency.
    /// </summary>
    public T AddAfterLast<T>(T fxProcess) where T : FxProcess
    {
      FxProcess lastFxProcess = this.LastFxProcess;
      this.Add<T>(fxProcess);
      if (lastFxProcess != null)
        fxProcess.StartAfter(lastFxProcess);
      return fxProcess;
    }

    public IEnumerable<FxProcess> TraverseFxProcess() => (IEnumerable<FxProcess>) this.FxProcessList;

    public IEnumerable<FxProcess> TraverseFxProcess(FxProcess.GroupType groupType) => this.FxProcessList.Where<FxProcess>((Func<FxProcess, bool>) (p => p.Group == groupType));
  }
}
