/*
 * Generic base for a puzzle screen. It builds the progress, grid manager and fx controller through
 * abstract factory methods, wires the puzzle GUI panels, and answers their button callbacks. Each
 * frame OnUpdate ticks the panels, the fx controller and the grid, then calls Win once no fx is
 * running, progress reports Complete and Enable is true. Enable is the shared gate: the help panel
 * and Win clear it and the help OK button sets it again. After the completed panel is clicked, the
 * level is saved and the win panel and fireworks follow.
 */
using System;
using StateMachineDataLib;
using GuiLib;
using DataBaseLib;
using UnityEngine;
using InterfacesLib;

namespace PuzzleStateLib
{
    internal abstract class PuzzleController<TStartSettings, TPuzzleProgress, TGridManager, TPuzzleFxController>
        : IPuzzleController, PuzzleHelpPanelGui.IListener, PuzzleWinPanelGui.IListener, 
        PuzzleTopRightPanelGui.IListener, PuzzleTopLeftPanelGui.IListener, PuzzleCompletedPanelGui.IListener
        where TStartSettings : StartSettings
        where TPuzzleProgress : IPuzzleProgress
        where TGridManager : IPuzzleGridManager
        where TPuzzleFxController : FxController
    {
        protected readonly SceneHierarchy SceneHierarchy;
        protected readonly TStartSettings StartSettings;
        protected readonly Camera Camera;
        
        private readonly ITextGui MosaicNumberText;

        private readonly PuzzlePanelGui PuzzlePanelGui;
        private readonly PuzzleTopRightPanelGui PuzzleTopRightPanelGui;
        private readonly PuzzleTopLeftPanelGui PuzzleTopLeftPanelGui;
        private readonly PuzzleHelpPanelGui PuzzleHelpPanelGui;
        private readonly PuzzleCompletedPanelGui PuzzleCompletedPanelGui;
        private readonly PuzzleWinPanelGui PuzzleWinPanelGui;
        private readonly FadePanelGui FadePanelGui;

        protected readonly StateMachineData StateMachineData;
        protected readonly IStateMachineStpSmLoc StateMachineStpSmLoc;
        private readonly IStateMachine StateMachine;

        private readonly LevelNumber LevelNumber;
        protected readonly TPuzzleProgress Progress;
        protected readonly TGridManager GridManager;
        protected readonly TPuzzleFxController FxController;
        
        /// <summary>
        /// While false, OnUpdate never calls Win. It is cleared while the help panel is open and by
        /// Win itself, so a completed puzzle wins only once.
        /// </summary>
        protected bool Enable = true;

        protected PuzzleController(LevelNumber levelNumber,
            TStartSettings startSettings, PuzzlePanelGui puzzlePanelGui, PuzzleTopRightPanelGui puzzleTopRightPanelGui, 
            PuzzleTopLeftPanelGui puzzleTopLeftPanelGui, PuzzleHelpPanelGui puzzleHelpPanelGui,
            PuzzleCompletedPanelGui puzzleCompletedPanelGui, PuzzleWinPanelGui puzzleWinPanelGui, FadePanelGui fadePanelGui,
            StateMachineData stateMachineData, IStateMachineStpSmLoc stateMachineStpSmLoc, IStateMachine stateMachine)
        {
            LevelNumber = levelNumber;
            StartSettings = startSettings;

            PuzzlePanelGui = puzzlePanelGui;
            PuzzleTopRightPanelGui = puzzleTopRightPanelGui;
            PuzzleTopLeftPanelGui = puzzleTopLeftPanelGui;
            PuzzleHelpPanelGui = puzzleHelpPanelGui;
            PuzzleCompletedPanelGui = puzzleCompletedPanelGui;
            PuzzleWinPanelGui = puzzleWinPanelGui;
            FadePanelGui = fadePanelGui;

            StateMachine = stateMachine;

            StateMachineData = stateMachineData;
            StateMachineStpSmLoc = stateMachineStpSmLoc;

            // The text shows the sublevel total number computed from LevelNumber.
            MosaicNumberText = stateMachine.CreateTextGui(RenderHelper.Find("MosaicNumberText"));
            MosaicNumberText.SetText(GameplayHelper.GetSublevelTotalNumber(LevelNumber));

            SceneHierarchy = new SceneHierarchy();
            Camera = Camera.main;

            // The order matters: the grid manager is built from Progress and the fx controller
            // from GridManager. These abstract calls run inside the base constructor, before any
            // derived constructor body, so derived fields are still unset when they execute.
            Progress = ConstructPuzzleProgress(stateMachineData.Random, startSettings);
            GridManager = ConstructGridManager(Progress);
            FxController = ConstructPuzzleFxController(stateMachineStpSmLoc, GridManager);
            
            PuzzleTopLeftPanelGui.ShowInstantly();
            var sublevelType = stateMachine.GetSublevelStateTypeLogic(levelNumber);
            // The skip button stays hidden when this sublevel is already Completed.
            puzzleTopRightPanelGui.SetSkipButtonVisible(sublevelType != SublevelStateType.Completed);
        }
        protected abstract TPuzzleProgress ConstructPuzzleProgress(System.Random random, TStartSettings startSettings);
        protected abstract TGridManager ConstructGridManager(TPuzzleProgress progress);
        protected abstract TPuzzleFxController ConstructPuzzleFxController(IStateMachineSm stateMachineSm, TGridManager gridManager);

        /// <summary>
        /// Asks for confirmation first. On confirm it returns to the episode's level menu without
        /// recording completion.
        /// </summary>
        public void OnCloseButtonClick()
        {
            StateMachine.ShowDialoguePanel(
                StateMachineStpSmLoc.GetLocalizedText(LocalizedTextType.DialoguePanelQuitPuzzle), () =>
                {
                    StateMachine.SetLevelMenuState(LevelNumber.Episode, LevelMenuOption.None);
                });
        }

        /// <summary>
        /// Turns the fade on, shows the puzzle description and clears Enable, so a finished puzzle
        /// cannot win while help is open.
        /// </summary>
        public void OnInfoButtonClick()
        {
            FadePanelGui.SetVisible(true, false);
            PuzzleHelpPanelGui.Show(GetPuzzleDesription());
            Enable = false;
        }

        public virtual void OnUpdate(float elapse)
        {
            FadePanelGui.OnUpdate(elapse);
            PuzzleTopRightPanelGui.OnUpdate(elapse);
            PuzzleTopLeftPanelGui.OnUpdate(elapse);
            PuzzleHelpPanelGui.OnUpdate(elapse);
            PuzzleCompletedPanelGui.OnUpdate(elapse);
            PuzzleWinPanelGui.OnUpdate(elapse);

            FxController.OnUpdate(elapse);
            GridManager.OnUpdate(elapse);

            // Waits until every fx has finished, so the last move's animation plays out before the
            // completed panel appears.
            if (!FxController.InProcess())
            {
                if (Progress.Complete && Enable)
                {
                    Win();
                }
            }
        }

        public void OnEnter()
        {
            // do nothing
        }

        public void OnExit()
        {
            // do nothing
        }
        
        /// <summary>
        /// Reverses OnInfoButtonClick. If the puzzle was already complete, the next OnUpdate calls
        /// Win.
        /// </summary>
        public void OnPuzzleHelpOkButtonClick()
        {
            FadePanelGui.SetVisible(false, false);
            PuzzleHelpPanelGui.Hide();
            Enable = true;
        }

        public void OnPuzzleWinOkButtonClick()
        {
            StateMachine.SetLevelMenuState(LevelNumber.Episode, LevelMenuOption.None);
        }

        protected abstract void OnWin();
        protected abstract string GetPuzzleDesription();

        /// <summary>
        /// Enable is cleared before anything else, so later OnUpdate calls do not reach Win again.
        /// </summary>
        protected void Win()
        {
            Enable = false;

            PuzzleCompletedPanelGui.Show();

            OnWin();
        }

        /// <summary>
        /// Passes the P cheat key state on to the fx controller. The Win button only marks progress
        /// Complete and returns true; Win itself follows on a later OnUpdate once fx are idle and
        /// Enable is true.
        /// </summary>
        public bool OnCheatGui()
        {
            FxController.OnCheatGui(StateMachineData.CheatManager.GetCheatKey(KeyCode.P));

            if (GUILayout.Button("Win"))
            {
                Progress.CheatComplete();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Saves completion first, then swaps the completed panel for the win panel, hides both top
        /// panels, turns on the fade and plays the win sound. Finally it executes the move result
        /// from Progress.OnCompletePanelClick, which holds a fireworks process.
        /// </summary>
        public void OnPuzzleCompletedClick()
        {
            CompleteLevel();

            PuzzleCompletedPanelGui.Hide();
            PuzzleWinPanelGui.Show();
            PuzzleTopRightPanelGui.Hide();
            PuzzleTopLeftPanelGui.Hide();
            FadePanelGui.SetVisible(true, false);
            StateMachineStpSmLoc.PlaySound(SoundType.Win);

            FxController.Execute(Progress.OnCompletePanelClick());
        }

        /// <summary>
        /// Used both here and by a confirmed skip, so skipping saves the same way as solving.
        /// </summary>
        public void CompleteLevel()
        {
            StateMachineData.ProfileManager.CompleteSublevel(LevelNumber, 3);
        }

        /// <summary>
        /// Asks for confirmation. On confirm it records completion and then leaves to the episode's
        /// level menu.
        /// </summary>
        public void OnSkipButtonClick()
        {
            StateMachine.ShowDialoguePanel(
                StateMachineStpSmLoc.GetLocalizedText(LocalizedTextType.DialoguePanelSkipPuzzle), () =>
                {
                    CompleteLevel();
                    StateMachine.SetLevelMenuState(LevelNumber.Episode, LevelMenuOption.None);
                });
        }
    }
}
