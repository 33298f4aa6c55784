/*
 * Sets up the episode menu by building the scene hierarchy, fade panels, box grid and controller,
 * then wiring the grid to the controller. Per-frame updates and cheat GUI calls go to the
 * controller, and the state reports menu music and its black fade panel to the base State.
 */
using InterfacesLib;
using StateMachineDataLib;

namespace EpisodeMenuStateLib
{
    public class EpisodeMenuState : State
    {
        private readonly EpisodeMenuSceneHierarchy EpisodeMenuSceneHierarchy;
        private readonly EpisodeBoxContainerGui EpisodeBoxContainerGui;
        private readonly BlackFadePanelGui BlackFadePanelGui;
        private readonly FadePanelGui FadePanelGui;
        private readonly EpisodeMenuController EpisodeMenuController;

        public EpisodeMenuState(StateMachineData stateMachineData, IStateMachine stateMachine) : base(stateMachineData, stateMachine)
        {
            EpisodeMenuSceneHierarchy = new EpisodeMenuSceneHierarchy();
            BlackFadePanelGui = BlackFadePanelGui.Find(stateMachine);
            FadePanelGui = FadePanelGui.Find(stateMachine);
            // The same stateMachine object serves as every interface that the container and the
            // controller require.
            EpisodeBoxContainerGui = EpisodeMenuStateLib.EpisodeBoxContainerGui.Find(stateMachine, stateMachine, stateMachine, stateMachine);
            EpisodeMenuController = new EpisodeMenuController(EpisodeMenuSceneHierarchy, EpisodeBoxContainerGui, FadePanelGui, stateMachine, stateMachine, stateMachine, stateMachine);
            // Must come after the controller is created; until this call, no box or back button
            // has a click action.
            EpisodeBoxContainerGui.SetListener(EpisodeMenuController);
        }

        public override void OnUpdate(float elapse)
        {
            EpisodeMenuController.OnUpdate(elapse);
        }

        public override bool OnCheatGui()
        {
            return EpisodeMenuController.OnCheatGui();
        }

        public override IBlackFadePanelGui GetBlackFadePanelGui()
        {
            return BlackFadePanelGui;
        }

        public override MusicType GetMusicType()
        {
            return MusicType.Menu;
        }
    }
}
