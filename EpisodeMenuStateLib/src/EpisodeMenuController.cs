/*
 * Drives the episode grid. The constructor fills every box once from progress data through
 * Refresh. As the container's listener, the controller turns an active box click into a switch to
 * that episode's level menu, an inactive click into a small message panel, and a back button click
 * into a switch to the main menu. OnUpdate advances the boxes and the fade panel each frame.
 */
using StateMachineDataLib;
using InterfacesLib;
using GuiLib;
using CategoryTheoryLib;
using DataBaseLib;

namespace EpisodeMenuStateLib
{
    public class EpisodeMenuController : EpisodeBoxContainerGui.IListener
    {
        private readonly IStateMachinePm StateMachinePmg;
        private readonly IStateMachineStpSmLoc StateMachineStpSmLoc;
        private readonly IStateMachineSdp StateMachineSdp;
        private readonly IStateMachineSwitcher StateSwitcher;
        private readonly FadePanelGui FadePanelGui;
        private readonly EpisodeBoxContainerGui EpisodeBoxContainerGui;
        private readonly EpisodeMenuSceneHierarchy EpisodeMenuSceneHierarchy;

        public EpisodeMenuController(EpisodeMenuSceneHierarchy episodeMenuSceneHierarchy, EpisodeBoxContainerGui episodeBoxContainerGui, FadePanelGui fadePanelGui, IStateMachinePm stateMachinePmg, IStateMachineStpSmLoc stateMachineStpSmLoc, IStateMachineSdp stateMachineSdp, IStateMachineSwitcher stateSwitcher)
        {
            FadePanelGui = fadePanelGui;
            StateMachineStpSmLoc = stateMachineStpSmLoc;
            StateMachineSdp = stateMachineSdp;
            StateSwitcher = stateSwitcher;
            StateMachinePmg = stateMachinePmg;
            EpisodeMenuSceneHierarchy = episodeMenuSceneHierarchy;
            EpisodeBoxContainerGui = episodeBoxContainerGui;

            // Refresh is called only here, so the box states reflect progress as it stood when the
            // controller was built.
            Refresh();
        }

        public void OnUpdate(float elapse)
        {
            EpisodeBoxContainerGui.OnUpdate(elapse);
            FadePanelGui.OnUpdate(elapse);
        }

        private void Refresh()
        {
            foreach (var episodeBoxGuiIndexPair in EpisodeBoxContainerGui.EpisodeBoxGuiArray.TraverseWithSetIndex())
            {
                var episodeIndex = episodeBoxGuiIndexPair.Index;
                var episodeBoxGui = episodeBoxGuiIndexPair.Object;
                var state = StateMachinePmg.GetEpisodeStateLogic(episodeIndex);
                var star = StateMachinePmg.GetEpisodeGem(episodeIndex);
                // The blue star is lit only when this episode's sublevel at
                // GameplayHelper.PuzzleSublevelIndex is Completed; any other state leaves it off.
                var compleded = StateMachinePmg.GetSublevelStateTypeLogic(new LevelNumber(episodeIndex, GameplayHelper.PuzzleSublevelIndex)) == SublevelStateType.Completed;
                episodeBoxGui.Set(state, star, compleded);
            }
        }

        public bool OnCheatGui()
        {
            // This state has no cheat GUI, so it always reports false.
            return false;
        }

        public void OnEpisodeButtonClick(Index1<EpisodeSet> index)
        {
            StateSwitcher.SetLevelMenuState(index, LevelMenuOption.None);
        }

        public void OnEpisodeButtonClickInactive(Index1<EpisodeSet> index)
        {
            // The bonus episode gets its own locked message; every other locked episode shows the
            // UFirstOpenTheControlPoint text.
            if (index == GameplayHelper.BonusEpisodeIndex)
                StateMachineSdp.ShowMessagePanel(StateMachineStpSmLoc.GetLocalizedText(LocalizedTextType.MessagePanelLockedBonusEpisode), MessagePanelSize.Small);
            else
                StateMachineSdp.ShowMessagePanel(StateMachineStpSmLoc.GetLocalizedText(LocalizedTextType.UFirstOpenTheControlPoint), MessagePanelSize.Small);
        }

        public void OnBackButtonClick()
        {
            StateSwitcher.SetMainMenuState();
        }
    }
}
