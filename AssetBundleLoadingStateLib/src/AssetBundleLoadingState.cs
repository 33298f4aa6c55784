/*
 * Waits until the asset bundle manager reports it is initialized, then initializes the shared data
 * and switches to the main menu state.
 */
using StateMachineDataLib;

namespace AssetBundleLoadingStateLib
{
  public class AssetBundleLoadingState : State
  {
    public AssetBundleLoadingState(StateMachineData stateMachineData, IStateMachine stateSwitcher)
      : base(stateMachineData, stateSwitcher)
    {
    }

    public override void OnEnter()
    {
    }

    public override void OnUpdate(float elapse)
    {
      // Checked on each update call; until Inited is true, this state does nothing.
      if (StateMachineData.AssetBundleManager.Inited)
      {
        StateMachineData.InitData();
        LoadNextState();
      }
    }

    public override void OnGui()
    {
    }

    private void LoadNextState()
    {
      StateMachine.SetMainMenuState();
    }
  }
}
