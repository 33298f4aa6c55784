/*
 * Drives one episode's level menu. On construction it fills each level box with its level number,
 * saved state, gem count and mosaic name, shows the picture of each completed sublevel, and then
 * may start the episode's start or end dialog. Each frame, OnUpdate advances the box GUI, fade
 * panel and effects, and steps an open dialog on a mouse release. Level clicks switch the state
 * machine to the puzzle state for the last sublevel or to a mosaic state for any other sublevel.
 * OnCheatGui draws debug buttons that mark sublevels completed with 3 gems and reload this menu.
 */
using System;
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using StateMachineDataLib;
using UnityEngine;

namespace LevelMenuStateLib
{
	/// <summary>
	/// Receives level box clicks as LevelBoxContainerGui's listener. Every collaborator is passed
	/// in and kept read-only, except the DialogController, which it builds itself.
	/// </summary>
	public class LevelMenuController:LevelBoxContainerGui.IListener
    {
        #region fields
	    private readonly DialogSceneCanvas DialogueController;
	    private readonly LevelMenuSceneHierarchy LevelMenuSceneHierarchy;
	    private readonly LevelBoxContainerGui LevelBoxContainerGui;
        private readonly FadePanelGui FadePanelGui;
        private readonly IStateMachinePm StateMachinePm;
        private readonly IStateMachineDb StateMachineDb;
        private readonly IStateMachineSdp StateMachineSdp;
        private readonly IStateMachineSwitcher StateMachineSwitcher;
        private readonly IStateMachineStpSmLoc StateMachineStpSmLoc;
        private readonly LevelMenuFxController FxController;

        /// <summary>
        /// Episode this menu shows; every level number built here pairs it with a sublevel index.
        /// </summary>
        private readonly Index1<EpisodeSet> EpisodeIndex;
        /// <summary>
        /// Option the menu was opened with. PlayDialogStart or PlayDialogEnd forces the matching
        /// dialog in Sync and changes which action follows that dialog.
        /// </summary>
        private readonly LevelMenuOption LevelMenuOption;

        /// <summary>
        /// Built in the constructor from the shared state machine services and the effects
        /// controller; it plays dialog tables and is stepped forward from OnUpdate.
        /// </summary>
        private readonly DialogController DialogController;

        #endregion

        #region create
        public LevelMenuController(Index1<EpisodeSet> episodeIndex,
            LevelMenuOption levelMenuOption,
            DialogSceneCanvas dialogueController,
            LevelMenuSceneHierarchy levelMenuSceneHierarchy, 
            LevelBoxContainerGui levelBoxContainerGui, 
            FadePanelGui fadePanelGui, 
            LevelMenuFxController fxController,
            IStateMachineAbm stateMachineAbm,
            IStateMachinePm stateMachinePm,
            IStateMachineDb stateMachineDb,
            IStateMachineSdp stateMachineSdp,
            IStateMachineSwitcher stateMachineSwitcher,
            IStateMachineStpSmLoc stateMachineStpSmLoc)
        {
            EpisodeIndex = episodeIndex;
            LevelMenuOption = levelMenuOption;

            DialogueController = dialogueController;
            LevelMenuSceneHierarchy = levelMenuSceneHierarchy;
            LevelBoxContainerGui = levelBoxContainerGui;
            FadePanelGui = fadePanelGui;
            StateMachinePm = stateMachinePm;
            StateMachineSdp = stateMachineSdp;
            StateMachineSwitcher = stateMachineSwitcher;
            StateMachineDb = stateMachineDb;
            StateMachineStpSmLoc = stateMachineStpSmLoc;

            FxController = fxController;

            DialogController = 
                new DialogController(stateMachineAbm, stateMachineDb, stateMachineStpSmLoc, EpisodeIndex, fxController);

            // Refresh must run before OnLevelButtonClick can work, because it assigns the
            // LevelNumber that each box click reads back. Sync runs last, after the boxes and
            // pictures are filled.
            Refresh();
            InitPictures();
            Sync();
        }

        private void Sync()
        {
            MoveResult off = new MoveResult();
            // The two checks are independent. If both the start and the end dialog qualify,
            // StartDialogStart runs first, and StartDialogEnd then calls StartDialog again with
            // the end table.
            if ((LevelMenuOption == LevelMenuOption.PlayDialogStart)
                || (StateMachinePm.GetDialogStartState(EpisodeIndex) == DialogStateType.NeedShow))
            {
                StartDialogStart(GetActionDialogStart());
            }
            if (
                (LevelMenuOption == LevelMenuOption.PlayDialogEnd) 
                || (StateMachinePm.GetDialogEndState(EpisodeIndex) == DialogStateType.NeedShow)
                )
            {
                StartDialogEnd(GetActionDialogEnd());
            }
        }


        private DialogController.AfterDialogActionType GetActionDialogStart()
        {
            // Auto-play end applies only on the last episode once its last sublevel is completed.
            // For example, opening the final episode after finishing its final sublevel yields
            // LoadThisEpisodeAutoPlayEnd, even when the option is PlayDialogStart, because this
            // check comes first.
            bool isDialogWithAutoPlayEnd = 
                (EpisodeIndex == SetInfoHelper.EpisodeSet.MaxIndex) 
                &&  (StateMachinePm.GetSublevelStateTypeLogic(new LevelNumber(SetInfoHelper.EpisodeSet.MaxIndex, SetInfoHelper.SublevelSet.MaxIndex)) == SublevelStateType.Completed);
            if (isDialogWithAutoPlayEnd)
            {
                return DialogController.AfterDialogActionType.LoadThisEpisodeAutoPlayEnd;
            }
            // A forced replay has no follow-up action, while a first showing goes on to load the
            // first level.
            if (LevelMenuOption == LevelMenuOption.PlayDialogStart)
            {
                return DialogController.AfterDialogActionType.None;
            }
            return DialogController.AfterDialogActionType.LoadFirstLevel;
        }


        /// <summary>
        /// Only the last episode returns to the main menu. The main episode ends with no follow-up
        /// while the bonus episode is open. Otherwise the next episode loads, playing automatically
        /// when the menu came up with PlayDialogEnd.
        /// </summary>
        private DialogController.AfterDialogActionType GetActionDialogEnd()
        {
            if (EpisodeIndex == SetInfoHelper.EpisodeSet.MaxIndex)
            {
                return DialogController.AfterDialogActionType.LoadMainMenu;
            }
            if (
                (EpisodeIndex == GameplayHelper.MainEpisodeIndex) 
                && (StateMachinePm.GetEpisodeStateLogic(GameplayHelper.BonusEpisodeIndex) == EpisodeStateType.EpisodeUnlocked)
                )
            {
                return DialogController.AfterDialogActionType.None;
            }
            if (LevelMenuOption == LevelMenuOption.PlayDialogEnd)
            {
                return DialogController.AfterDialogActionType.LoadNextEpisodeAutoPlay;
            }
            return DialogController.AfterDialogActionType.LoadNextEpisode;
        }

        /// <summary>
        /// Records the start dialog as shown in the state machine as soon as it starts, rather than
        /// when it finishes.
        /// </summary>
        private void StartDialogStart(DialogController.AfterDialogActionType action)
        {
            DialogTable playDialogTable = StateMachineDb.GetDialogStart(EpisodeIndex);
            DialogController.StartDialog(playDialogTable, action);
            StateMachinePm.SetDialogStartShowed(EpisodeIndex);
        }


        /// <summary>
        /// Same pattern as StartDialogStart, using the end table and the end-shown flag.
        /// </summary>
        private void StartDialogEnd(DialogController.AfterDialogActionType action)
        {
            DialogTable playDialogTable = StateMachineDb.GetDialogEnd(EpisodeIndex);
            DialogController.StartDialog(playDialogTable, action);
            StateMachinePm.SetDialogEndShowed(EpisodeIndex);
        }
        #endregion

        #region Interface
        /// <summary>
        /// Clicking a locked box only shows a small localized message panel.
        /// </summary>
        public void OnLevelButtonClickInactive(Index1<SublevelSet> index)
        {
            StateMachineSdp.ShowMessagePanel(StateMachineStpSmLoc.GetLocalizedText(LocalizedTextType.MessagePanelLockedMosaic), MessagePanelSize.Small);
        }

        /// <summary>
        /// Updates run in this fixed order every frame. A left-button release advances the dialog
        /// only while one is started and no effect is in process, so a click made during an effect
        /// does nothing.
        /// </summary>
        public void OnUpdate(float elapse)
        {
            LevelBoxContainerGui.OnUpdate(elapse);
            FadePanelGui.OnUpdate(elapse);
            FxController.OnUpdate(elapse);
            if (DialogController.IsStarted() && Input.GetMouseButtonUp(0) && !FxController.InProcess())
            {
                DialogController.Next();
            }
        }

        /// <summary>
        /// Reads the level number that Refresh stored on the box. The episode's last sublevel opens
        /// the puzzle state for the episode; any other sublevel opens a mosaic with its level data
        /// pair and two false flags.
        /// </summary>
        public void OnLevelButtonClick(Index1<SublevelSet> index)
        {
            LevelNumber levelNumber = LevelBoxContainerGui.LevelBoxGuiArray[index].LevelNumber;
            if (levelNumber.Sublevel == SetInfoHelper.SublevelSet.MaxIndex)
            {
                StateMachineSwitcher.SetPuzzleState(levelNumber.Episode);
            }
            else
            {
                StateMachineSwitcher.SetMosaicState(StateMachineDb.GetLevelDataPair(levelNumber), false, false);

            }
        }
 
        /// <summary>
        /// Only completed sublevels get their level data picture; other boxes keep what Refresh
        /// set.
        /// </summary>
        private void InitPictures()
        {
            foreach (Index1<SublevelSet> sublevelIndex in SetInfoHelper.SublevelSet)
            {
                LevelNumber levelNumber = new LevelNumber(EpisodeIndex, sublevelIndex);
                if (StateMachinePm.GetSublevelStateTypeLogic(levelNumber) == SublevelStateType.Completed)
                {
                    LevelBoxContainerGui.LevelBoxGuiArray[sublevelIndex].SetLevelData(StateMachineDb.GetLevelDataPair(levelNumber).LevelData);
                }
            }
        }

        private void Refresh()
        {

            // Walks the box array together with its sublevel indices, so box i maps to sublevel i
            // of this episode, and pushes the saved state, gem count and mosaic name into each
            // box.
            foreach (var pair in LevelBoxContainerGui.LevelBoxGuiArray.TraverseWithSetIndex())
            {
                LevelBoxGui levelBoxGui = pair.Object;
                Index1<SublevelSet> levelBoxGuiSublevelIndex = pair.Index;
                LevelNumber levelNumber = new LevelNumber(EpisodeIndex, levelBoxGuiSublevelIndex);
                levelBoxGui.LevelNumber = levelNumber;
                SublevelStateType levelStateType = StateMachinePm.GetSublevelStateTypeLogic(levelNumber);
                int levelStar = StateMachinePm.GetSublevelGem(levelNumber);
                string mosaicName = StateMachineDb.GetMosaicName(levelNumber);
                levelBoxGui.Set(mosaicName, levelStateType, levelStar, levelNumber);
            }
        }
        
        /// <summary>
        /// Draws immediate-mode debug buttons and returns true when any of them acted. Each
        /// completion uses 3 gems and reloads this menu with LevelMenuOption.None, so on reload
        /// only a NeedShow state can start a dialog.
        /// </summary>
        public bool OnCheatGui()
        {
            bool close = false;
            foreach (Index1<SublevelSet> sublevelIndex in SetInfoHelper.SublevelSet)
            {
                SublevelCheatButtonGui(sublevelIndex, ref close);
            }
            if (GUILayout.Button("Complete episode", GetLayoutSIze))
            {
                close = true;
                foreach (Index1<SublevelSet> sublevelIndex in SetInfoHelper.SublevelSet)
                {
                    StateMachinePm.CompleteSublevel(new LevelNumber(EpisodeIndex, sublevelIndex), 3);
                }
                StateMachineSwitcher.SetLevelMenuState(EpisodeIndex, LevelMenuOption.None);
            }
            // Leaves the last sublevel, the one that opens the puzzle state, untouched.
            if (GUILayout.Button("Complete level 1-9", GetLayoutSIze))
            {
                close = true;
                foreach (Index1<SublevelSet> sublevelIndex in SetInfoHelper.SublevelSet)
                {
                    if (sublevelIndex != SetInfoHelper.SublevelSet.MaxIndex)
                    {
                        StateMachinePm.CompleteSublevel(new LevelNumber(EpisodeIndex, sublevelIndex), 3);
                    }
                }
                StateMachineSwitcher.SetLevelMenuState(EpisodeIndex, LevelMenuOption.None);
            }
            if (GUILayout.Button("Complete episode 1-9", GetLayoutSIze))
            {
                close = true;
                foreach (Index1<EpisodeSet> episodeIndex in SetInfoHelper.EpisodeSet)
                {
                    // Covers only episodes strictly before the main episode index, and also marks
                    // both of their dialogs as shown.
                    if (episodeIndex < GameplayHelper.MainEpisodeIndex)
                    {
                        foreach (Index1<SublevelSet> sublevelIndex in SetInfoHelper.SublevelSet)
                        {
                            StateMachinePm.CompleteSublevel(new LevelNumber(episodeIndex, sublevelIndex), 3);
                        }
                        StateMachinePm.SetDialogEndShowed(episodeIndex);
                        StateMachinePm.SetDialogStartShowed(episodeIndex);
                    }
                }
                StateMachineSwitcher.SetLevelMenuState(EpisodeIndex, LevelMenuOption.None);
            }
            if (GUILayout.Button("Complete episode 1-13", GetLayoutSIze))
            {
                close = true;
                foreach (Index1<EpisodeSet> episodeIndex in SetInfoHelper.EpisodeSet)
                {
                    // Covers every episode except the last, again marking both dialogs as shown.
                    if (episodeIndex != SetInfoHelper.EpisodeSet.MaxIndex)
                    {
                        foreach (Index1<SublevelSet> sublevelIndex in SetInfoHelper.SublevelSet)
                        {
                            StateMachinePm.CompleteSublevel(new LevelNumber(episodeIndex, sublevelIndex), 3);
                        }
                        StateMachinePm.SetDialogEndShowed(episodeIndex);
                        StateMachinePm.SetDialogStartShowed(episodeIndex);
                    }
                }
                StateMachineSwitcher.SetLevelMenuState(EpisodeIndex, LevelMenuOption.None);
            }

            // These replay dialogs with no follow-up action and do not reload the menu.
            if (GUILayout.Button("Play Start Dialog", GetLayoutSIze))
            {
                StartDialogStart(DialogController.AfterDialogActionType.None);
                close = true;
            }
            if (GUILayout.Button("Play End Dialog", GetLayoutSIze))
            {
                StartDialogEnd(DialogController.AfterDialogActionType.None);
                close = true;
            }
            return close;
        }

        private void SublevelCheatButtonGui(Index1<SublevelSet> sublevelIndex, ref bool close)
        {
            LevelNumber levelNumber = new LevelNumber(EpisodeIndex, sublevelIndex);
            SublevelStateType sublevelStateType = StateMachinePm.GetSublevelStateTypeLogic(levelNumber);
            // A button appears only for sublevels that are not locked and do not yet have 3 gems;
            // for example, a completed sublevel with 2 gems still gets one.
            bool isButtonVisible = sublevelStateType != SublevelStateType.Locked && StateMachinePm.GetSublevelGem(levelNumber) != 3;

            if (isButtonVisible){
                if (GUILayout.Button("Complete  " + GameplayHelper.GetSublevelTotalNumber(levelNumber), GetLayoutSIze))
                {
                    close = true;
                    StateMachinePm.CompleteSublevel(levelNumber, 3);
                    StateMachineSwitcher.SetLevelMenuState(EpisodeIndex, LevelMenuOption.None );
                }
                GUILayout.Space(10);
            }
        }



        public void OnBackButtonClick()
        {
            StateMachineSwitcher.SetEpisodeMenuState();
        }

        public void OnFilmButtonClick()
        {
            // On the first episode the film button replays this episode's start dialog; on any
            // later episode it loads the previous episode with PlayDialogEnd, which makes Sync
            // play that episode's end dialog.
            if (EpisodeIndex == SetInfoHelper.EpisodeSet.MinIndex)
            {
                StartDialogStart(DialogController.AfterDialogActionType.None);
            }
            else
            {
                Index1<EpisodeSet> playIndex = EpisodeIndex.Plus(-1);
                StateMachineSwitcher.SetLevelMenuState(playIndex, LevelMenuOption.PlayDialogEnd);
            }
        }
        #endregion

        #region property
        /// <summary>
        /// Builds a new 200 by 50 option array on each read; every cheat button uses it.
        /// </summary>
        private GUILayoutOption[] GetLayoutSIze
        {
            get { return new GUILayoutOption[] { GUILayout.Width(200), GUILayout.Height(50) }; }
        }
        #endregion
    }
}
