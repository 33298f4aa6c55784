/*
 * Maps each effect process the game emits to a render object and gives those renders the
 * operations they call back into. GetFxProcessRender checks the process type and builds the
 * matching render, mostly passing this controller so the render can call methods such as
 * SwitchColor, ShowCell or AddExplosion. Those methods mostly forward to the right and top panels,
 * the grid manager, the eye controller, the target manager and the result panels, reading
 * LevelData and LevelProgress where the view depends on saved state. Execute throws, so effects
 * run only through the returned renders. Start and Restart rebuild the panels and grid from
 * progress, and ShowCell renders share one persisted variant index.
 */
using System;
using StateMachineDataLib;
using CategoryTheoryLib;
using GuiLib;
using UtilsLib;
using InterfacesLib;
using UnityEngine;
using DataBaseLib;

namespace MosaicStateLib
{
    /// <summary>
    /// Maps each effect process to its renderer and gives those renderers the operations they call
    /// on panels, grid and particles.
    /// </summary>
    public class MosaicFxController : FxController, IMosaicFxController, IFireworkFxController
    {
        /// <summary>
        /// Used only by Fireworks, to pick a random launch point.
        /// </summary>
        private readonly System.Random Random;
        /// <summary>
        /// Used by ShowMessage to open the shared message panel.
        /// </summary>
        private readonly IStateMachineSdp StateMachineSdp;
        private readonly IStateMachineSm StateMachineSm;
        private readonly PaletteData PaletteData;
        /// <summary>
        /// Gives ShowMessage the localized text for a LocalizedTextType.
        /// </summary>
        private readonly DataBase DataBase;
        /// <summary>
        /// Holds ShowGridVariantIndex, which each ShowCell render reads and then advances.
        /// </summary>
        private readonly SettingsManager SettingsManager;
        /// <summary>
        /// Gives ShowText the DarkTheme setting for the message panel.
        /// </summary>
        private readonly LateSettingsManager LateSettingsManager;
        /// <summary>
        /// Level layout: color count, color crystals and the grid handed to ShowCell renders.
        /// </summary>
        private readonly LevelData LevelData;
        /// <summary>
        /// Changing progress read by the refresh methods: bonus states, stars, lives, mode,
        /// selected color and per-color completion.
        /// </summary>
        private readonly LevelProgress LevelProgress;
        private readonly FxPanelGui FxPanel;
        private readonly MosaicRightPanelGui MosaicRightPanelGui;
        private readonly MosaicTopPanelGui MosaicTopPanelGui;
        /// <summary>
        /// Gives the grid and center transforms that effects are parented to, and converts panel
        /// world positions into grid space.
        /// </summary>
        private readonly MosaicSceneHierarchy MosaicSceneHierarchy;
        /// <summary>
        /// Holds the level progress state checked by HideAllExectPicture and the eye visibility.
        /// </summary>
        private readonly MosaicEyeController MosaicEyeController;
        /// <summary>
        /// Receives most grid work: cell refreshes, waves, shakes, completions, results and hiding.
        /// </summary>
        private readonly MosaicGridManager MosaicGridManager;
        private readonly TargetManager TargetManager;
        private readonly LightController LightController;
        private readonly LoseResultPanelGui LoseResultPanelGui;
        private readonly WinResultPanelGui WinResultPanelGui;
        private readonly MosaicMessagePanelGui MosaicMessagePanelGui;
        private readonly FadePanelGui FadePanel;

        /// <summary>
        /// The constructor only stores references and draws nothing, so the panels show the saved
        /// progress only after Start, Restart or RefreshAll runs.
        /// </summary>
        public MosaicFxController(
            FxPanelGui fxPanel,
            System.Random random,
            IStateMachineSm stateMachineSm,
            IStateMachineSdp stateMachineSdp,
            PaletteData paletteData,
            DataBase dataBase,
            SettingsManager settingsManager,
            LateSettingsManager lateSettingsManager,
            LevelData levelData,
            LevelProgress levelProgress, 
            MosaicSceneHierarchy mosaicSceneHierarchy, 
            MosaicEyeController mosaicEyeController,
            MosaicRightPanelGui mosaicRightPanelGui,
            MosaicTopPanelGui mosaicTopPanelGui,
            MosaicGridManager mosaicGridManager,
            TargetManager targetManager,
            LightController lightController,
            LoseResultPanelGui loseResultPanelGui,
            WinResultPanelGui winResultPanelGui,
            MosaicMessagePanelGui mosaicMessagePanelGui,
            FadePanelGui fadePanel)
        {
            // No argument is checked for null here. A null reference fails only when a method that
            // uses it is called.
            this.Random = random;
            this.StateMachineSm = stateMachineSm;
            this.StateMachineSdp = stateMachineSdp;
            this.PaletteData = paletteData;
            this.DataBase = dataBase;
            this.SettingsManager = settingsManager;
            this.LateSettingsManager = lateSettingsManager;
            this.LevelData = levelData;
            this.LevelProgress = levelProgress;
            this.FxPanel = fxPanel;
            this.MosaicRightPanelGui = mosaicRightPanelGui;
            this.MosaicTopPanelGui = mosaicTopPanelGui;
            this.MosaicSceneHierarchy = mosaicSceneHierarchy;
            this.MosaicEyeController = mosaicEyeController;
            this.MosaicGridManager = mosaicGridManager;
            this.TargetManager = targetManager;
            this.LightController = lightController;
            this.LoseResultPanelGui = loseResultPanelGui;
            this.WinResultPanelGui = winResultPanelGui;
            this.MosaicMessagePanelGui = mosaicMessagePanelGui;
            this.FadePanel = fadePanel;
        }

        /// <summary>
        /// Returns the stored state machine through the IMosaicFxController contract, so renders
        /// can reach it via the interface.
        /// </summary>
        GuiLib.IStateMachineSm IMosaicFxController.StateMachineSm { get { return StateMachineSm; } }

        /// <summary>
        /// Effects are never run directly on the controller. Callers must get a render from
        /// GetFxProcessRender.
        /// </summary>
        public override void Execute(FxProcess fxProcess)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Type checks run in order, so a subclass must be tested before its base. Any type not
        /// listed throws.
        /// </summary>
        public override FxProcessRender GetFxProcessRender(FxProcess fxProcess)
        {
            // Most renders receive this controller and call its public methods when they play.
            if (fxProcess is EmptyFxProcess) return new EmptyFxProcessRender(this, fxProcess as EmptyFxProcess);
            if (fxProcess is MosaicSetStarCountFxProcess) { var specificAction = fxProcess as MosaicSetStarCountFxProcess; return new MosaicSetStarCountFxProcessRender(this, specificAction); }
            if (fxProcess is MosaicSetStateFxProcess) { var specificAction = fxProcess as MosaicSetStateFxProcess; return new MosaicSetStateFxProcessRender(this, specificAction); }
            if (fxProcess is RestartMosaicFxProcess) { var specificAction = fxProcess as RestartMosaicFxProcess; return new RestartMosaicFxProcessRender(this, specificAction); }
            if (fxProcess is StartMosaicFxProcess) { var specificAction = fxProcess as StartMosaicFxProcess; return new StartMosaicFxProcessRender(this, specificAction); }
            if (fxProcess is ShowMessageFxProcess) { var specificAction = fxProcess as ShowMessageFxProcess; return new ShowMessageFxProcessRender(this, specificAction); }
            if (fxProcess is FireworksFxProcess) { var specificAction = fxProcess as FireworksFxProcess; return new FireworksFxProcessRender(this, specificAction); }
            if (fxProcess is PlayMusicFxProcess) { var specificAction = fxProcess as PlayMusicFxProcess; return new PlayMusicFxProcessRender(this, specificAction); }
            if (fxProcess is ShowGridResultFxProcess) { var specificAction = fxProcess as ShowGridResultFxProcess; return new ShowGridResultFxProcessRender(this, specificAction); }
            if (fxProcess is FigureCompleteFxProcess) { var specificAction = fxProcess as FigureCompleteFxProcess; return new FigureCompleteFxProcessRender(this, specificAction); }
            if (fxProcess is GroupCompleteFxProcess) { var specificAction = fxProcess as GroupCompleteFxProcess; return new GroupCompleteFxProcessRender(this, specificAction); }
            if (fxProcess is ZenLineCompleteFxProcess) { var specificAction = fxProcess as ZenLineCompleteFxProcess; return new ZenLineCompleteFxProcessRender(this, specificAction); }
            if (fxProcess is GameWinFxProcess) { var specificAction = fxProcess as GameWinFxProcess; return new GameWinFxProcessRender(this, specificAction); }
            if (fxProcess is GameLoseFxProcess) { var specificAction = fxProcess as GameLoseFxProcess; return new GameLoseFxProcessRender(this, specificAction); }
            // Takes the current show variant, then advances the stored index in a cycle of 4 (3
            // goes back to 0), so the next cell reveal uses the next variant. This change persists
            // through the settings.
            if (fxProcess is ShowCellFxProcess) { var specificAction = fxProcess as ShowCellFxProcess; var variantIndex = SettingsManager.ShowGridVariantIndex.Value; SettingsManager.ShowGridVariantIndex.Value = Helper.Mod(SettingsManager.ShowGridVariantIndex.Value + 1, 4); return new ShowCellFxProcessRender(variantIndex, LevelData.LevelGrid, this, specificAction); }
            if (fxProcess is ShowGridFxProcess) { var specificAction = fxProcess as ShowGridFxProcess; return new ShowGridFxProcessRender(this, specificAction); }
            if (fxProcess is RefreshCellFxProcess) { var specificAction = fxProcess as RefreshCellFxProcess; return new RefreshCellFxProcessRender(this, specificAction); }
            if (fxProcess is RefreshPanelFxProcess) { var specificAction = fxProcess as RefreshPanelFxProcess; return new RefreshPanelFxProcessRender(this, specificAction); }
            if (fxProcess is RefreshBonusFxProcess) { var specificAction = fxProcess as RefreshBonusFxProcess; return new RefreshBonusFxProcessRender(this, specificAction); }

            if (fxProcess is PickBonusFxProcess)
            {
                var specificAction = fxProcess as PickBonusFxProcess;
                // The height of 4.3 places the flying crystal above the cells. The panel target is
                // converted from world into grid space so both ends share one space.
                var crystalStartPosition = GridHelper.ToVector3Local(specificAction.CellCoord, 4.3f);
                // The bonus panel icon for the picked type gives the end point, converted into the
                // grid's local space.
                var targetCrystalPosition = MosaicSceneHierarchy.WorldPositionToLocalPosition(MosaicRightPanelGui.GetBonusGuiWorldPosition(specificAction.BonusType));
                // The render is parented to the grid transform, so both positions are read in that
                // transform's local space.
                return new PickBonusFxProcessRender(MosaicSceneHierarchy.GridGameObjectTransform, crystalStartPosition, targetCrystalPosition, specificAction);
            }
            
            // The timeout render gets only its process and no controller, so it does not reach the
            // panels or grid through this class.
            if (fxProcess is TimeoutFxProcess) { var fxAction = fxProcess as TimeoutFxProcess; return new TimeoutFxProcessRender(fxAction); }

            // Uses the same grid space and 4.3 height as PickBonus, but always looks up the Eye
            // icon instead of a type from the process, and passes the panel position before the
            // cell position.
            if (fxProcess is UseEyeBonusFxProcess)
            {
                var specificAction = fxProcess as UseEyeBonusFxProcess;
                var targetPosition = MosaicSceneHierarchy.WorldPositionToLocalPosition(MosaicRightPanelGui.GetBonusGuiWorldPosition(BonusType.Eye));
                var cellPosition = GridHelper.ToVector3Local(specificAction.CellCoord, 4.3f);
                return new UseEyeBonusFxProcessRender(MosaicSceneHierarchy.GridGameObjectTransform, targetPosition, cellPosition, specificAction);
            }

            if (fxProcess is RefreshBonusSelectionFxProcess) { var specificAction = fxProcess as RefreshBonusSelectionFxProcess; return new RefreshBonusSelectionFxProcessRender(this, specificAction); }
            
            if (fxProcess is ColorCompleteFxProcess) { var fxAction = fxProcess as ColorCompleteFxProcess; return new ColorCompleteFxProcessRender(this, fxAction); }
            if (fxProcess is SwitchColorFxProcess) { var specificAction = fxProcess as SwitchColorFxProcess; return new SwitchColorFxProcessRender(this, specificAction); }
            if (fxProcess is AddWaveFxProcess) { var fxAction = fxProcess as AddWaveFxProcess; return new AddWaveFxProcessRender(this, fxAction); }
            if (fxProcess is AddGridShakeFxProcess) { var fxAction = fxProcess as AddGridShakeFxProcess; return new AddGridShakeFxProcessRender(this, fxAction); }
            if (fxProcess is AddExplosionFxProcess) { var fxAction = fxProcess as AddExplosionFxProcess; return new AddExplosionFxProcessRender(this, fxAction); }
            if (fxProcess is SetColorButtonFlashFxProcess) { var fxAction = fxProcess as SetColorButtonFlashFxProcess; return new SetColorButtonFlashFxProcessRender(this, fxAction); }
            
            // Reports the runtime type name of the unhandled process.
            throw new Exception(string.Format("Unknown stateFxProcess type '{0}'", fxProcess.GetType()));
        }

        /// <summary>
        /// Rebuilds the color buttons and bonuses from the saved progress. The button count must be
        /// set before the buttons are indexed.
        /// </summary>
        public void RefreshAll()
        {
            // The button count comes from the level's used colors, so the panel has that many
            // buttons before the loop below indexes them.
            MosaicRightPanelGui.SetButtonCount(LevelData.ColorUsedCount);
            // Each color slot index is also used for ColorProgressList, so that list must hold an
            // entry for every slot in ColorCrystalArray.
            foreach (var colorIndex in LevelData.ColorCrystalArray.TraverseIndex())
            {
                var crystal = LevelData.ColorCrystalArray.Get(colorIndex);
                MosaicRightPanelGui.SetButtonColor(colorIndex, crystal);
                // Goes through SetColorCompletion so the monochrome rule also applies on a full
                // rebuild.
                SetColorCompletion(colorIndex, LevelProgress.ColorProgressList[colorIndex].Completed);
            }
            RefreshAllBonus();
        }

        public void RefreshAllBonus()
        {
            // Each stored bonus type is redrawn with its saved state.
            foreach (var bonusValue in LevelProgress.BonusState) RefreshBonus(bonusValue.Key, bonusValue.Value);
            // Passes false for animate because this is a rebuild from saved values and not a
            // change made during play.
            RefreshPanel(BonusType.Star, LevelProgress.StarPicked, false);
            RefreshPanel(BonusType.Life, LevelProgress.Life, false);
            
            // Zen mode has no lives, so that panel is hidden there.
            MosaicRightPanelGui.SetBonusLifeVisible(LevelProgress.GameplayMode != GameplayMode.Zen);
        }
        
        /// <summary>
        /// Star values go to the progress bar and Life values to the life counter.
        /// </summary>
        public void RefreshPanel(BonusType bonusType, int value, bool animate)
        {
            switch (bonusType)
            {
                case BonusType.Star: MosaicRightPanelGui.SetProgressBar(value); break;
                case BonusType.Life: MosaicRightPanelGui.SetLife(value); break;
                // Only the Star and Life panels exist. Any other bonus type throws.
                default: throw new ImpossibleCaseException();
            }
        }

        public void RefreshBonus(BonusType bonusType, BonusState bonusState)
        {
            MosaicRightPanelGui.SetBonus(bonusType, bonusState);
        }

        public void RefreshCell(Index2<LevelGrid> cell, bool animation, bool playSound)
        {
            MosaicGridManager.RefreshCell(cell, animation, playSound);
        }

        /// <summary>
        /// In monochrome no button is ever shown as complete.
        /// </summary>
        public void SetColorCompletion(Index1<LevelColorSlot> colorIndex, bool value)
        {
            // Monochrome levels pass false for every button whatever the value, as the doc comment
            // states.
            if (LevelProgress.IsMonochrome())
                MosaicRightPanelGui.SetColorButtonComplete(colorIndex, false);
            else
                MosaicRightPanelGui.SetColorButtonComplete(colorIndex, value);
        }

        /// <summary>
        /// In monochrome the panel switches with no index, so colorIndex is not used there.
        /// </summary>
        public void SwitchColor(Index1<LevelColorSlot> colorIndex, bool clearGrid)
        {
            // The button switch happens before the grid refresh below.
            if (LevelProgress.IsMonochrome())
                MosaicRightPanelGui.SwitchColorMonochrome();
            else
                MosaicRightPanelGui.SwitchColorButton(colorIndex);
            
            // A clear redraws the whole grid. Otherwise only the color progress is redrawn.
            if (clearGrid) MosaicGridManager.RefreshClear(); else MosaicGridManager.RefreshColorProgressRender();
        }

        public void AddWave(Index2<LevelGrid> cellCoord, float amplitude, PositionModificatorType positionModificatorType)
        {
            MosaicGridManager.AddWave(cellCoord, amplitude, positionModificatorType);
        }

        public void AddGridShake()
        {
            MosaicGridManager.AddGridShake();
        }

        public void ShowGrid()
        {
            MosaicGridManager.ShowGrid();
        }

        /// <summary>
        /// Besides the message, the grid plays its line specular effect.
        /// </summary>
        public void ShowText(LocalizedTextType localizedTextType)
        {
            // The theme is applied before Show so the message appears in the current theme.
            MosaicMessagePanelGui.SetTheme(LateSettingsManager.DarkTheme.Value);
            MosaicMessagePanelGui.Show(localizedTextType);
            MosaicGridManager.ShowLineSpecular();
        }

        /// <summary>
        /// Sends the localized text to the state machine's shared message panel at Normal size,
        /// unlike ShowText, which uses the mosaic message panel.
        /// </summary>
        public void ShowMessage(LocalizedTextType localizedTextType)
        {
            StateMachineSdp.ShowMessagePanel(DataBase.GetLocalizedText(localizedTextType), MessagePanelSize.Normal);
        }

        /// <summary>
        /// This overload with no arguments does nothing.
        /// </summary>
        public void ShowMessage()
        {
        }

        /// <summary>
        /// Shows the lose panel together with the fade panel. Restart hides both again.
        /// </summary>
        public void ShowGameLose()
        {
            LoseResultPanelGui.SetVisible(true);
            FadePanel.SetVisible(true, false);
        }

        /// <summary>
        /// The right panel is hidden first, then the grid shows the result for the given phase.
        /// </summary>
        public void ShowGridResult(int phase, bool openBonus)
        {
            MosaicRightPanelGui.Hide();
            MosaicGridManager.ShowResult(phase, openBonus);
        }

        /// <summary>
        /// The shift and timeout pass straight to the grid manager, which places the empty cell.
        /// </summary>
        public void ShowCell(Index2<LevelGrid> cellCoord, Vector2 shift, float timeout)
        {
            MosaicGridManager.ShowEmptyCell(cellCoord, shift, timeout);
        }

        /// <summary>
        /// Returns the grid's effect object so the calling render can track it.
        /// </summary>
        public FigureFxObject SetFigureCompletion(FigureProgress figureProgress)
        {
            return MosaicGridManager.SetFigureCompletion(figureProgress);
        }

        public IFxObject SetGroupCompletion(GroupProgress groupProgress)
        {
            return MosaicGridManager.SetGroupCompletion(groupProgress);
        }

        public void RemoveGroupCompletion(GroupProgress groupProgress)
        {
            MosaicGridManager.RemoveGroupCompletion(groupProgress);
        }

        public IFxObject AddExplosion(Index2<LevelGrid> cellCoord, ExplosionType explosionType)
        {
            // The height of 4.2 places explosions just under flying crystals at 4.3.
            var position = GridHelper.ToVector3Local(cellCoord, 4.2f);
            // Parented to the grid transform, so the explosion sits in grid space at that cell.
            return MosaicF3DHelper.CreateExplosion(explosionType, position, MosaicSceneHierarchy.GridGameObjectTransform);
        }

        /// <summary>
        /// Builds a beam between two cells from a prefab path and returns it as an effect object.
        /// </summary>
        public IFxObject AddElectro(Index2<LevelGrid> cellCoord1, Index2<LevelGrid> cellCoord2)
        {
            var fx = new F3DFxObject("Forge3d/lightning_gun_beam_instance");
            fx.GameObject.transform.SetParent(MosaicSceneHierarchy.GridGameObjectTransform);
            var startPosition = GridHelper.ToVector3Local(cellCoord1, 4.2f);
            // Both ends are at the same height of 4.2, so the offset between them has zero height.
            var endPosition = GridHelper.ToVector3Local(cellCoord2, 4.2f);
            // The beam lines are local to the start position, so their end point is the offset
            // between the cells and not the absolute position.
            var direction = endPosition - startPosition;
            // The beam object sits at the first cell. For example, with a start of (1, 2, 4.2) and
            // an end of (4, 2, 4.2), the offset is (3, 0, 0).
            fx.GameObject.transform.localPosition = startPosition;
            // A unit scale keeps the local offset equal to the distance between the cells.
            fx.GameObject.transform.localScale = RenderHelper.FloatToScale(1);
            // Every line renderer under the beam, not just the first, gets the same two points.
            var lineRendererList = fx.GameObject.GetComponentsInChildren<LineRenderer>();
            foreach (var lineRenderer in lineRendererList)
            {
                // Point 0 is the beam object's own origin, the first cell.
                lineRenderer.SetPosition(0, Vector3.zero);
                lineRenderer.SetPosition(1, direction);
            }
            // The flare child is moved to the beam's far end, the second cell.
            RenderHelper.GetChild(fx.GameObject, "lightning_gun_flare").transform.localPosition = direction;
            return fx;
        }

        public void Start()
        {
            // On first start the grid is cleared when the color is switched. A restart refreshes
            // the existing cells instead and also closes the lose panels.
            RefreshAll();
            // Group renders are built after RefreshAll and before the color switch, in the same
            // order that Restart uses.
            MosaicGridManager.GenerateGroupRender();
            // Passes true so the grid is cleared when the selected color is applied.
            SwitchColor(LevelProgress.SelectedColorIndex, true);
        }

        public void Restart()
        {
            RefreshAll();
            MosaicGridManager.GenerateGroupRender();
            // Redraws the existing cells, because the switch below passes false and does not clear
            // the grid.
            MosaicGridManager.RefreshCells();
            SwitchColor(LevelProgress.SelectedColorIndex, false);
            // These two calls undo what ShowGameLose made visible.
            LoseResultPanelGui.SetVisible(false);
            FadePanel.SetVisible(false, false);
        }

        public IFxObject Fireworks(int type)
        {
            // A random point in x from -10 to 10 and y from -7 to 7, relative to the scene center.
            var position = new Vector3(Helper.Interpolate(Random.NextDouble(), -10, 10), Helper.Interpolate(Random.NextDouble(), -7, 7), 1);
            // Parented to the center transform and not the grid, so the position is relative to
            // the scene center.
            return MosaicF3DHelper.CreateFireworks(type, MosaicSceneHierarchy.CenterGameObjectTransform, position);
        }

        /// <summary>
        /// The eye controller gets the new state first, then the right panel recomputes which
        /// buttons are available.
        /// </summary>
        public void SetState(LevelProgress.StateType state)
        {
            MosaicEyeController.SetState(state);
            MosaicRightPanelGui.RefreshButtonsAvailable();
        }

        public void SetStarCount(int starCount)
        {
            MosaicRightPanelGui.SetStarCount(starCount);
        }

        /// <summary>
        /// Passes the optional color index through unchanged. The panel decides what an empty value
        /// does.
        /// </summary>
        public void SetColorButtonFlash(Maybe<Index1<LevelColorSlot>> colorIndexMaybe)
        {
            MosaicRightPanelGui.SetColorButtonFlash(colorIndexMaybe);
        }

        /// <summary>
        /// None hides the top prompt. Any other bonus shows one of two prompts, chosen by whether
        /// the bonus is Area.
        /// </summary>
        public void SelectBonus(BonusType selectedBonusType)
        {
            if (selectedBonusType == BonusType.None)
            {
                MosaicTopPanelGui.Hide();
            }
            else
            {
                // Area shows Message101. Every other bonus shows Message102.
                var localizedTextType = selectedBonusType == BonusType.Area ? LocalizedTextType.MosaicTopMessageSelectEmptyCell : LocalizedTextType.MosaicTopMessageSelectColoredSquare;
                MosaicTopPanelGui.Show(localizedTextType);
            }
            
            // The right panel is told about the selection in both branches, including None.
            MosaicRightPanelGui.SelectBonus(selectedBonusType);
        }

        /// <summary>
        /// Works only during Gameplay, so hints cannot hide the board on the win or lose screens.
        /// </summary>
        public void HideAllExectPicture()
        {
            // The state is read from the eye controller, which SetState keeps up to date.
            if (MosaicEyeController.LevelProgressState == MosaicStateLib.LevelProgress.StateType.Gameplay)
            {
                MosaicEyeController.SetVisible(false);
                MosaicGridManager.HideAllExectPicture();
            }
        }

        /// <summary>
        /// Unlike HideAllExectPicture, there is no state check, so the board is shown again in any
        /// state.
        /// </summary>
        public void ShowAll()
        {
            MosaicEyeController.SetVisible(true);
            MosaicGridManager.ShowAll();
        }

        /// <summary>
        /// Sends the current click mode from the progress to the right panel.
        /// </summary>
        public void RefreshMosaicMode()
        {
            MosaicRightPanelGui.SetMode(LevelProgress.ClickMode);
        }

        /// <summary>
        /// Target markers cover the cells the bonus affects around the cell. With no bonus selected
        /// they are hidden.
        /// </summary>
        public void SetShakedCell(BonusType selectedBonusType, Index2<LevelGrid> cellCoord)
        {
            // TargetManager.Show takes the center cell and the cell list of the selected bonus
            // type.
            if (selectedBonusType != BonusType.None)
                TargetManager.Show(cellCoord, selectedBonusType.GetBonusCellList());
            else
                TargetManager.Hide();
        }

        /// <summary>
        /// Passes the line type, index and zen result unchanged to the grid manager.
        /// </summary>
        public void SetLineCompletedIcon(LineType lineType, int index, ZenResult zenResult)
        {
            MosaicGridManager.SetLineCompletedIcon(lineType, index, zenResult);
        }

        /// <summary>
        /// Shows only the win panel with stars, time and error count. Unlike ShowGameLose, it does
        /// not touch the fade panel.
        /// </summary>
        public void ShowGameWin(int star, TimeSpan timeSpan, int errorCount)
        {
            WinResultPanelGui.Show(star, timeSpan, errorCount);
        }
    }
}
