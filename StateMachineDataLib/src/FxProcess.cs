/*
 * Describes one effect step as data: a group tag plus the list of processes it must wait for.
 * FxController reads that list to link renders, and IsStakable lets a subclass allow a new process
 * to replace an existing one, which the base never does.
 */
using System.Collections.Generic;

namespace StateMachineDataLib
{
  public abstract class FxProcess
  {
    public readonly FxProcess.GroupType Group;
    private readonly List<FxProcess> FxProcessList = new List<FxProcess>();

    protected FxProcess(FxProcess.GroupType group) => this.Group = group;

    public virtual bool IsStakable(FxProcess other) => false;

    /// <summary>
    /// Dependencies are appended as given, and duplicates are not filtered.
    /// </summary>
    public void StartAfter(FxProcess fxProcess) => this.FxProcessList.Add(fxProcess);

    public void StartAfter(IEnumerable<FxProcess> fxProcessList) => this.FxProcessList.AddRange(fxProcessList);

    public IEnumerable<FxProcess> TraverseFxProcess() => (IEnumerable<FxProcess>) this.FxProcessList;

    public enum GroupType
    {
      Fake,
      Mistake,
      CellOpenTimeout,
      CellOpen,
      BonusFly,
      AfterBonusFly,
      Blast,
      BonusCellOpen,
      RefreshBonusPanel,
      CompleteColor,
      CompleteGroup,
      SwitchColor,
      Wave,
      GridShake,
      ShowGrid,
      PuzzleSimple,
      FinishGame,
      LevelMenu,
      Question,
      Shop,
      BonusData,
      AfterStartMosaicFxProcess,
      DeleteFxProcess,
      WaitAfterShowGridResultFxProcess1,
      Sync,
    }
  }
}
