/*
 * Drives one mosaic sublevel from construction until play leaves it. The constructor stores the
 * panels, managers and state-machine services, and may let a bot solve the level at once. Start
 * then initialises LevelProgress and the theme settings, and OnUpdate is ticked after that. Each
 * tick advances every panel and manager and then polls the mouse: a press starts a CounterManager
 * drag, and the release sends the selected cells or a bonus to LevelProgress. Panel callbacks
 * follow the same pattern: LevelProgress returns a list of effects, and FxController.Execute plays
 * it.
 */
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using InterfacesLib;
using StateMachineDataLib;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UtilsLib;

namespace MosaicStateLib
{
    /// <summary>
    /// Runs one sublevel. It turns mouse input and panel button events into LevelProgress moves and
    /// passes the returned effects to FxController.
    /// </summary>
    public class MosaicController : 
        MosaicRightPanelGui.IListener, 
        LoseResultPanelGui.IListener, 
        WinResultPanelGui.IListener, 
        LeftTopContainer.IListener,
        SettingsPanelGui.IListener,
        SettingsPanelGui.IListener2,
        ThemePanelGui.IListener,
        HelpTabWindowPanelGui.IListener
    {
        /// <summary>
        /// Converts the screen mouse position into a grid cell coordinate for GetMouseCellCoord.
        /// </summary>
        readonly MosaicSceneHierarchy MosaicSceneHierarchy;
        readonly MosaicEyeController MosaicEyeController;
        /// <summary>
        /// Its InRange check decides which mapped coordinates count as cells that accept input.
        /// </summary>
        readonly LevelData LevelData;
        readonly LevelNumber LevelNumber;
        /// <summary>
        /// Holds the game state for this sublevel. Moves, restarts, bonuses and opening or closing
        /// settings all go through it, and most calls return effects for FxController.
        /// </summary>
        readonly LevelProgress LevelProgress;
        readonly FadePanelGui FadePanelGui;
        readonly SettingsPanelGui SettingsPanelGui;
        readonly ThemePanelGui ThemePanelGui;
        readonly HelpTabWindowPanelGui HelpTabWindowPanelGui;
        readonly MosaicRightPanelGui MosaicRightPanelGui;
        readonly MosaicTopPanelGui MosaicTopPanelGui;
        readonly LoseResultPanelGui LoseResultPanelGui;
        readonly WinResultPanelGui WinResultPanelGui;
        readonly MosaicMessagePanelGui MosaicMessagePanelGui;

        readonly StateMachineData StateMachineData;
        readonly IStateMachineDb StateMachineDb;
        readonly IStateMachineStpSmLoc StateMachineStpSmLoc;
        readonly IStateMachineSdp StateMachineSdp;
        readonly IStateMachineSwitcher StateSwitcher;

        readonly MosaicGridManager MosaicGridManager;
        readonly BotController BotController;
        /// <summary>
        /// Tracks the drag in progress: whether it started, its start cell, its click action and
        /// whether anything is selected.
        /// </summary>
        readonly CounterManager CounterManager;
        readonly MosaicFxController FxController;
        readonly TargetManager TargetManager;
        readonly LightController LightController;
        readonly ITextGui MosaicNumberText;
        /// <summary>
        /// The pending cheat-bot plan. Null means no plan is held and the next cheat press computes
        /// one.
        /// </summary>
        List<BotMove> BotMoveList;

        public MosaicController(
            LevelData levelData,
            LevelNumber levelNumber,
            LevelProgress levelProgress,
            bool autoComplete,
            MosaicSceneHierarchy mosaicSceneHierarchy,
            MosaicEyeController mosaicEyeController,
            MosaicFxController fxController,
            CounterManager counterManager,
            MosaicGridManager mosaicGridManager,
            TargetManager targetManager,
            LightController lightController,
            FadePanelGui fadePanelGui,
            SettingsPanelGui settingsPanelGui,
            ThemePanelGui themePanelGui,
            HelpTabWindowPanelGui helpTabWindowPanelGui,
            MosaicRightPanelGui mosaicRightPanelGui,
            MosaicTopPanelGui mosaicTopPanelGui,
            LoseResultPanelGui loseResultPanelGui,
            WinResultPanelGui winResultPanelGui,
            MosaicMessagePanelGui mosaicMessagePanelGui,
            StateMachineData stateMachineData,
            IStateMachineGf stateMachineGf,
            IStateMachineDb stateMachineDb,
            IStateMachineStpSmLoc stateMachineStpSmLoc,
            IStateMachineSdp stateMachineSdp,
            IStateMachineSwitcher stateSwitcher)
        {
            FxController = fxController;
            LevelData = levelData;
            LevelNumber = levelNumber;
            MosaicSceneHierarchy = mosaicSceneHierarchy;
            MosaicEyeController = mosaicEyeController;
            CounterManager = counterManager;
            FadePanelGui = fadePanelGui;
            SettingsPanelGui = settingsPanelGui;
            ThemePanelGui = themePanelGui;
            HelpTabWindowPanelGui = helpTabWindowPanelGui;
            MosaicRightPanelGui = mosaicRightPanelGui;
            MosaicTopPanelGui = mosaicTopPanelGui;
            LoseResultPanelGui = loseResultPanelGui;
            WinResultPanelGui = winResultPanelGui;
            MosaicMessagePanelGui = mosaicMessagePanelGui;

            StateMachineData = stateMachineData;
            StateMachineDb = stateMachineDb;
            StateMachineStpSmLoc = stateMachineStpSmLoc;
            StateMachineSdp = stateMachineSdp;
            StateSwitcher = stateSwitcher;

            MosaicGridManager = mosaicGridManager;
            TargetManager = targetManager;
            LightController = lightController;

            // The sublevel number label is looked up by scene name and set only once, here.
            MosaicNumberText = stateMachineGf.CreateTextGui(RenderHelper.Find("MosaicNumberText"));
            MosaicNumberText.SetText(GameplayHelper.GetSublevelTotalNumber(LevelNumber));

            LevelProgress = levelProgress;
            // This controller serves only the autoComplete path. Cheat moves build their own
            // BotController from the progress as it is at that moment.
            BotController = new BotController(LevelProgress);
            // When autoComplete is set, the bot solves the level at construction, before Start.
            if(autoComplete)
            {
                BotController.AutoComplete();
            }
            // SettingsPanelGui is refreshed here and again in Start.
            SettingsPanelGui.RefreshAll();
        }

        public void Start()
        {
            // Effects are refreshed before LevelProgress.Init, so the effects Init returns apply
            // on top of a fresh state.
            RefreshAll();
            // Init returns the opening effects, which are played right away.
            var fxList = LevelProgress.Init();
            FxController.Execute(fxList);
            // The crystal and dot sets come from the stored settings, so the eye matches the theme
            // chosen earlier.
            MosaicEyeController.SetCrystalIndex(StateMachineData.SettingsManager.CurrentCrystalIndex);
            MosaicEyeController.SetDotIndex(StateMachineData.SettingsManager.CurrentDotIndex);
            SettingsPanelGui.RefreshAll();
            ThemePanelGui.RefreshAll();
            RefreshDarkTheme();
        }

        /// <summary>
        /// Forwards to the five panels that show localized text, so one call updates all of them
        /// after a language change.
        /// </summary>
        public void RefreshLocalization()
        {
            WinResultPanelGui.RefreshLocalization();
            LoseResultPanelGui.RefreshLocalization();
            SettingsPanelGui.RefreshLocalization();
            ThemePanelGui.RefreshLocalization();
            HelpTabWindowPanelGui.RefreshLocalization();
        }

        /// <summary>
        /// LevelProgress is advanced first and UpdateControl runs last, so input on this tick is
        /// read after all panels and managers have been updated.
        /// </summary>
        public void OnUpdate(float elapse)
        {
            LevelProgress.OnUpdate(elapse);
            MosaicEyeController.OnUpdate(elapse);
            SettingsPanelGui.OnUpdate(elapse);
            ((WindowPanelGui)ThemePanelGui).OnUpdate(elapse);
            HelpTabWindowPanelGui.OnUpdate(elapse);
            LoseResultPanelGui.OnUpdate(elapse);
            WinResultPanelGui.OnUpdate(elapse);
            MosaicMessagePanelGui.OnUpdate(elapse);
            FadePanelGui.OnUpdate(elapse);
            MosaicGridManager.OnUpdate(elapse);
            FxController.OnUpdate(elapse);
            MosaicRightPanelGui.OnUpdate(elapse);
            MosaicTopPanelGui.OnUpdate(elapse);
            // LightController.OnUpdate takes no elapsed time, unlike the other updates.
            LightController.OnUpdate();
            UpdateControl();

            // A cheat key that plays one bot move per press.
            if(StateMachineData.CheatManager.GetCheatKeyDown(KeyCode.B))
            {
                MakeBotMove();
            }
        }

        /// <summary>
        /// Example: a plan of three moves needs three successful presses. Each success removes the
        /// first move, and after the third the list is empty and is set back to null.
        /// </summary>
        void MakeBotMove()
        {
            // The plan is computed once and then used up move by move. It is set back to null when
            // empty, so the next press computes a new plan from the current progress.
            if(BotMoveList == null)
            {
                var botController = new BotController(LevelProgress);
                BotMoveList = botController.CalcIteration();
                if(!BotMoveList.Any())
                {
                    Debug.LogError("No moves !!");
                    return;
                }
            }
            if(BotMoveList.Any())
            {
                var botMove = BotMoveList.First();
                // The result pairs a success flag (First) with an effects list (Second). The
                // effects are played whether or not the move succeeded.
                var result = LevelProgress.MakeMove(botMove);
                FxController.Execute(result.Second);
                // A move is dropped only when MakeMove reports success. A failed move stays first
                // and is tried again on the next press.
                if(result.First)
                {
                    BotMoveList.RemoveAt(0);
                }
                if(!BotMoveList.Any())
                {
                    BotMoveList = null;
                }
            }
        }

        /// <summary>
        /// Returns Nothing when the cursor maps outside the level grid, so callers only ever get
        /// in-range coordinates.
        /// </summary>
        Maybe<Index2<LevelGrid>> GetMouseCellCoord()
        {
            var cellCoord = MosaicSceneHierarchy.MousePositionToCellCoord(Input.mousePosition);
            if(LevelData.InRange(cellCoord))
            {
                return new Maybe<Index2<LevelGrid>>(cellCoord);
            }
            return Maybe<Index2<LevelGrid>>.Nothing();
        }

        /// <summary>
        /// The mouse buttons follow the click mode. In dot mode the left button places dots and the
        /// right button paints.
        /// </summary>
        void UpdateControl()
        {
            // Callers see Nothing rather than an out-of-range cell, which is what routes off-grid
            // ticks into the hide branch below.
            var mouseCellCoord = GetMouseCellCoord();
            // Example: in SetColor mode the left button paints and the right button places dots.
            // In SetDot mode the two actions swap.
            var leftClickAction = LevelProgress.ClickMode == ClickMode.SetColor ? ClickAction.SetColor : ClickAction.SetDot;
            var rightClickAction = LevelProgress.ClickMode == ClickMode.SetColor ? ClickAction.SetDot : ClickAction.SetColor;

            // The bonus type is read before the possible unselect below, so SetShakedCell on this
            // tick still gets the old value.
            var specialBonusType = LevelProgress.SelectedBonusType;
            // A selected bonus is cancelled once the counter covers more than one cell.
            if(CounterManager.MoreCell() && specialBonusType != BonusType.None)
            {
                UnselectBonus();
            }

            // A press can start only over a grid cell, during gameplay, while this state has
            // focus.
            if(mouseCellCoord.IsJust && MosaicEyeController.LevelProgressState == LevelProgress.StateType.Gameplay && StateMachineSdp.IsStateFocused())
            {
                // Over a cell, the shake effect, the light and the counter follow the hovered
                // coordinate on every tick.
                FxController.SetShakedCell(specialBonusType, mouseCellCoord.Value);
                LightController.Set(mouseCellCoord.Value);
                CounterManager.Refresh(mouseCellCoord);
                // Each button starts the counter with its own action, so the release check can
                // tell which button owns the drag.
                CheckMouseDown(mouseCellCoord.Value, 0, leftClickAction);
                CheckMouseDown(mouseCellCoord.Value, 1, rightClickAction);
            }
            else
            {
                // Off the grid or outside gameplay, the highlight and target are hidden and the
                // counter gets Nothing as its hovered cell.
                LightController.Hide();
                TargetManager.Hide();
                CounterManager.Refresh(Maybe<Index2<LevelGrid>>.Nothing());
            }

            // Mouse-up is checked even when the cursor is off the grid or input is blocked, so a
            // started drag still ends and the counter is stopped.
            CheckMouseUp(0, leftClickAction);
            CheckMouseUp(1, rightClickAction);
        }
        /// <summary>
        /// GetMouseButtonDown is true only on the tick the button goes down, so a held button
        /// starts the counter once.
        /// </summary>
        void CheckMouseDown(Index2<LevelGrid> cellCoord, int button, ClickAction buttonClickAction)
        {
            if(Input.GetMouseButtonDown(button))
            {
                CounterManager.Start(cellCoord, buttonClickAction);
            }
        }

        /// <summary>
        /// GetMouseButtonUp is likewise true only on the tick of release, so each drag is finished
        /// at most once.
        /// </summary>
        void CheckMouseUp(int button, ClickAction buttonClickAction)
        {
            // Only the button that started the counter can finish it. Releasing the other button
            // does nothing.
            if(
                Input.GetMouseButtonUp(button) &&
                CounterManager.Started &&
                CounterManager.ClickAction == buttonClickAction
            )
            {
                // Selected tells whether the drag covered anything that can be acted on.
                if(CounterManager.Selected)
                {
                    // A selected bonus takes the place of a normal paint move, but only for the
                    // paint action. Dot placement ignores it.
                    if(buttonClickAction == ClickAction.SetColor && LevelProgress.SelectedBonusType != BonusType.None)
                    {
                        MakeMoveBonus();
                    }
                    else
                    {
                        // The move list holds the cells the drag covered, passed on with the
                        // action of the button that started it.
                        var list = CounterManager.GetMoveList();
                        MakeMove(list, buttonClickAction);
                    }
                }
                else
                {
                    // A release with nothing selected just cancels the drag.
                    CounterManager.Stop();
                }
            }
        }

        /// <summary>
        /// Shared by the mouse release path and OnEyeButtonClick. LevelProgress reads the selected
        /// bonus type itself, so only a cell is passed.
        /// </summary>
        void MakeMoveBonus()
        {
            // When no drag is running, as when the eye button triggers a bonus directly, the bonus
            // is applied at (0, 0).
            var cellCoord = CounterManager.Started ? CounterManager.GetCellCoord() : new Index2<LevelGrid>(0, 0);
            var fxList = LevelProgress.MakeMoveBonus(cellCoord);
            
            FxController.Execute(fxList);

            OnEndMove();
        }

        /// <summary>
        /// One LevelProgress call applies the whole list of dragged cells as a single move.
        /// </summary>
        void MakeMove(IEnumerable<Index2<LevelGrid>> cellCoordList, ClickAction clickAction)
        {
            var fxList = LevelProgress.MakeMove(cellCoordList, clickAction);
            FxController.Execute(fxList);
            
            OnEndMove();
        }

        /// <summary>
        /// Stopping the counter after every move, bonus or not, lets the next press start a fresh
        /// drag.
        /// </summary>
        void OnEndMove()
        {
            CounterManager.Stop();
        }

        /// <summary>
        /// Refreshes every effect view from the current state. Start calls it before
        /// LevelProgress.Init.
        /// </summary>
        void RefreshAll()
        {
            FxController.RefreshAll();
        }

        /// <summary>
        /// Clicks outside gameplay are ignored.
        /// </summary>
        public void OnColorButtonClick(Index1<LevelColorSlot> index)
        {
            if(MosaicEyeController.LevelProgressState == LevelProgress.StateType.Gameplay)
            {
                // Completed colours cannot be chosen again.
                if(!LevelProgress.ColorProgressList.Get(index).Completed)
                {
                    SwitchColor(index);
                }
            }
        }

        /// <summary>
        /// Public and unchecked: unlike OnColorButtonClick, it does not test the game state or
        /// whether the colour is completed.
        /// </summary>
        public void SwitchColor(Index1<LevelColorSlot> index)
        {
            var fxList = LevelProgress.SwitchColor(index);
            FxController.Execute(fxList);
        }

        /// <summary>
        /// Confirming a loss restarts the same sublevel at once, with no dialogue.
        /// </summary>
        public void OnLoseResultOkButtonClick()
        {
            var fxList = LevelProgress.Restart();
            FxController.Execute(fxList);
        }

        public void OnWinResultOkButtonClick()
        {
            // Past the puzzle sublevel the episode is over, so play returns to the level menu. The
            // sublevel just before it leads into the puzzle state, and any other sublevel opens
            // the next mosaic.
            if(LevelNumber.Sublevel == GameplayHelper.PuzzleSublevelIndex)
            {
                StateSwitcher.SetLevelMenuState(LevelNumber.Episode, LevelMenuOption.None);
            }
            else
            {
                // Plus(1) gives the following sublevel in the same episode; that number is then
                // compared with the puzzle index and used to fetch the next level data.
                var nextSublevel = LevelNumber.Sublevel.Plus(1);
                var nextLevelNumber = new LevelNumber(LevelNumber.Episode, nextSublevel);
                if(nextSublevel == GameplayHelper.PuzzleSublevelIndex)
                {
                    StateSwitcher.SetPuzzleState(LevelNumber.Episode);
                }
                else
                {
                    StateSwitcher.SetMosaicState(StateMachineDb.GetLevelDataPair(nextLevelNumber), false, false);
                }
            }
        }
        
        /// <summary>
        /// SelectBonus toggles the eye bonus, and the availability check then decides whether it
        /// also fires straight away through MakeMoveBonus.
        /// </summary>
        public void OnEyeButtonClick()
        {
            SelectBonus(BonusType.Eye);
            // The eye bonus acts at once when it is available. The area bonus only stays selected
            // until the next paint click.
            if(LevelProgress.BonusState[BonusType.Eye].IsAvailable())
            {
                MakeMoveBonus();
            }
        }

        /// <summary>
        /// The area bonus is only selected here; it takes effect on the next paint release in
        /// CheckMouseUp.
        /// </summary>
        public void OnAreaButtonClick()
        {
            SelectBonus(BonusType.Area);
        }

        /// <summary>
        /// Settings can be opened only during gameplay. The panel and fade are shown first, then
        /// LevelProgress records the open and returns its effects.
        /// </summary>
        public void OnCloseButtonClick()
        {
            if(MosaicEyeController.LevelProgressState == LevelProgress.StateType.Gameplay)
            {
                SettingsPanelGui.SetVisible(true);
                FadePanelGui.SetVisible(true, false);
                var fxList = LevelProgress.OpenSettingsPanel();
                FxController.Execute(fxList);
            }
        }

        public void OnRestartButtonClick()
        {
            // Restart is ignored while effects are still playing.
            if(!FxController.InProcess())
            {
                // The restart runs only inside the confirm delegate. Dismissing the dialogue
                // leaves the sublevel as it is.
                StateMachineSdp.ShowDialoguePanel(
                    StateMachineData.DataBase.GetLocalizedText(LocalizedTextType.DialoguePanelRestartMosaic), 
                    delegate
                    {
                        var fxList = LevelProgress.Restart();
                        FxController.Execute(fxList);
                    }
                );
            }
        }

        /// <summary>
        /// An unavailable bonus is ignored, so it can neither be selected nor unselected here.
        /// </summary>
        void SelectBonus(BonusType bonusType)
        {
            if(LevelProgress.BonusState[bonusType].IsAvailable())
            {
                // Choosing the bonus that is already selected unselects it.
                if(LevelProgress.SelectedBonusType == bonusType)
                {
                    UnselectBonus();
                }
                else
                {
                    LevelProgress.SelectedBonusType = bonusType;
                    FxController.SelectBonus(bonusType);
                }
            }
        }

        /// <summary>
        /// Clears the selection both in LevelProgress and in the effect views, keeping the two in
        /// step.
        /// </summary>
        void UnselectBonus()
        {
            LevelProgress.SelectedBonusType = BonusType.None;
            FxController.SelectBonus(BonusType.None);
        }

        /// <summary>
        /// Fills the bonuses directly, then refreshes only the bonus views.
        /// </summary>
        public void CheatFillBonus()
        {
            LevelProgress.CheatFillBonus();
            FxController.RefreshAllBonus();
        }

        /// <summary>
        /// Toggling the mode also swaps the mouse buttons, since UpdateControl reads ClickMode on
        /// every tick.
        /// </summary>
        public void OnGridSwitchModeClick()
        {
            if(LevelProgress.ClickMode == ClickMode.SetColor)
            {
                LevelProgress.ClickMode = ClickMode.SetDot;
            }
            else
            {
                LevelProgress.ClickMode = ClickMode.SetColor;
            }
            FxController.RefreshMosaicMode();
        }
        
        /// <summary>
        /// While the eye button is hovered every view is hidden except the picture, and
        /// OnGridEyeEndOver shows everything again.
        /// </summary>
        public void OnGridEyeStartOver()
        {
            FxController.HideAllExectPicture();
        }

        public void OnGridEyeEndOver()
        {
            FxController.ShowAll();
        }

        /// <summary>
        /// The star count is passed to LevelProgress, which builds the winning effects.
        /// </summary>
        public void CompleteGameWin(int star)
        {
            var fxList = LevelProgress.CheatCompleteWin(star);
            FxController.Execute(fxList);
        }

        public void CompleteGameLose()
        {
            var fxList = LevelProgress.CheatCompleteLose();
            FxController.Execute(fxList);
        }

        /// <summary>
        /// The shared close path for settings. Back, theme OK, help OK and an unchanged difficulty
        /// all end up hiding the fade and closing through LevelProgress.
        /// </summary>
        public void OnSettingsOkButtonClick()
        {
            FadePanelGui.SetVisible(false, false);
            var fxList = LevelProgress.CloseSettingsPanel();
            FxController.Execute(fxList);
        }

        /// <summary>
        /// Reapplies the screen resolution for the chosen fullscreen flag.
        /// </summary>
        public void OnChangeFullscreen(bool fullscreen)
        {
            PlatformHelper.RefreshResolution(fullscreen);
        }

        public void OnChangeCustomCursor(bool customCursor)
        {
            StateMachineStpSmLoc.UseCustomCursor = customCursor;
        }

        /// <summary>
        /// The flag is stored in the settings first, so RefreshDarkTheme and later sessions read
        /// the new value.
        /// </summary>
        public void OnChangeDarkTheme(bool darkTheme)
        {
            StateMachineData.Data.LateSettingsManager.DarkTheme.Value = darkTheme;
            RefreshDarkTheme();
        }

        public void OnSettingsSkipButtonClick()
        {
            // Skipping marks the level through LevelProgress, then advances exactly as a win
            // would.
            LevelProgress.Skip();
            OnWinResultOkButtonClick();
        }

        /// <summary>
        /// Leaves the sublevel for the episode's level menu, with no dialogue.
        /// </summary>
        public void OnSettingsMainMenuButtonClick()
        {
            StateSwitcher.SetLevelMenuState(LevelNumber.Episode, LevelMenuOption.None);
        }

        /// <summary>
        /// Back is the mosaic's way out of the settings window; the OK button is hidden here.
        /// </summary>
        public void OnSettingsBackButtonClick()
        {
            SettingsPanelGui.SetVisible(false);
            OnSettingsOkButtonClick();
        }

        /// <summary>
        /// Settings is swapped for the theme window while the fade stays visible. OnThemeOkClick
        /// later hides the fade through OnSettingsOkButtonClick.
        /// </summary>
        public void OnSettingsThemeButtonClick()
        {
            SettingsPanelGui.SetVisible(false);
            ThemePanelGui.Show();
        }

        /// <summary>
        /// The help window opens on its difficulty tab, and OnHelpOkButtonClick closes it through
        /// the shared settings path.
        /// </summary>
        public void OnSettingsDifficultyButtonClick()
        {
            SettingsPanelGui.SetVisible(false);
            HelpTabWindowPanelGui.Show(HelpWindowTab.Difficulty);
        }

        public void OnSettingsInstructionButtonClick()
        {
            SettingsPanelGui.SetVisible(false);
            HelpTabWindowPanelGui.Show(HelpWindowTab.Instruction);
        }

        /// <summary>
        /// Hides the theme window and then runs the shared settings close.
        /// </summary>
        public void OnThemeOkClick()
        {
            ThemePanelGui.Hide();
            OnSettingsOkButtonClick();
        }

        public void OnHelpOkButtonClick()
        {
            OnSettingsOkButtonClick();
        }

        public void OnDifficultyOkClick(GameplayMode gameplayMode)
        {
            // Picking the current mode just closes the panel. A new mode is stored in the profile
            // and in the level before the replay prompt is answered.
            if(StateMachineData.ProfileManager.CurrentProfile.GameplayMode == gameplayMode)
            {
                FadePanelGui.SetVisible(false, false);
                var fxList = LevelProgress.CloseSettingsPanel();
                FxController.Execute(fxList);
            }
            else
            {
                // Profile and level both take the new mode before the prompt, so either answer
                // leaves the new mode stored.
                StateMachineData.ProfileManager.SetGameplayMode(gameplayMode);
                LevelProgress.SetGameplayMode(gameplayMode);
                StateMachineSdp.ShowDialoguePanel(
                    StateMachineData.DataBase.GetLocalizedText(LocalizedTextType.DialoguePanelRestartMosaic), 
                    OnConfirmDifficulty, 
                    OnRejectDifficulty
                );
            }
        }

        /// <summary>
        /// Confirming restarts the sublevel under the new mode.
        /// </summary>
        void OnConfirmDifficulty()
        {
            // Restart is used here instead of CloseSettingsPanel, and the fade is hidden after its
            // effects start.
            var fxList = LevelProgress.Restart();
            FxController.Execute(fxList);
            FadePanelGui.SetVisible(false, false);
        }

        /// <summary>
        /// Only the restart is skipped. The new mode set before the prompt stays in place.
        /// </summary>
        void OnRejectDifficulty()
        {
            FadePanelGui.SetVisible(false, false);
            var fxList = LevelProgress.CloseSettingsPanel();
            FxController.Execute(fxList);
        }

        /// <summary>
        /// Both the light and the grid read the current theme value, so this call needs no
        /// argument.
        /// </summary>
        void RefreshDarkTheme()
        {
            LightController.RefreshDarkTheme();
            MosaicGridManager.RefreshDarkTheme();
        }
        
        /// <summary>
        /// Only the language is switched here. The panel texts follow through RefreshLocalization.
        /// </summary>
        public void OnSelectLanguage(string languageId)
        {
            StateMachineStpSmLoc.SwitchLanguage(languageId);
        }

        /// <summary>
        /// The value argument is not used; the refresh reads the stored theme setting.
        /// </summary>
        public void OnThemeChangeDarkTheme(bool value)
        {
            RefreshDarkTheme();
        }

        /// <summary>
        /// The index is read from SettingsManager rather than taken from the argument, and the grid
        /// then redraws its crystals.
        /// </summary>
        public void OnThemeChangeCrystal(Index1<CrystalSet> crystalIndex)
        {
            // The index is read back from SettingsManager rather than taken from the argument.
            MosaicEyeController.SetCrystalIndex(StateMachineData.SettingsManager.CurrentCrystalIndex);
            MosaicGridManager.RefreshCrystalIndex();
        }

        /// <summary>
        /// As with crystals, the dot index comes from SettingsManager before the grid redraws its
        /// dots.
        /// </summary>
        public void OnThemeChangeDot(Index1<DotSet> dotIndex)
        {
            MosaicEyeController.SetDotIndex(StateMachineData.SettingsManager.CurrentDotIndex);
            MosaicGridManager.RefreshDotIndex();
        }

        /// <summary>
        /// Guarded by running effects rather than by game state, unlike OnCloseButtonClick.
        /// </summary>
        public void OnThemeButtonClick()
        {
            if(!FxController.InProcess())
            {
                FadePanelGui.SetVisible(true, false);
                ThemePanelGui.Show();
                var fxList = LevelProgress.OpenSettingsPanel();
                FxController.Execute(fxList);
            }
        }

        /// <summary>
        /// Leaves the won sublevel for the episode's level menu instead of going on to the next
        /// one.
        /// </summary>
        public void OnWinResultMenuButtonClick()
        {
            StateSwitcher.SetLevelMenuState(LevelNumber.Episode, LevelMenuOption.None);
        }

        /// <summary>
        /// Only the right panel's music display is updated here.
        /// </summary>
        public void RefreshMusicEnabled(bool enabled)
        {
            MosaicRightPanelGui.RefreshMusicEnabled(enabled);
        }
    }
}
