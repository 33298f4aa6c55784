/*
 * Holds the whole mutable state of one picture-logic level, in which each row and column lists the
 * runs of each colour. Each player, bot, bonus or cheat action becomes a MoveResult: a list of
 * FxProcess steps, chained with StartAfter, that the view plays back. The constructor builds
 * per-colour progress and calls Clear, which applies the pending gameplay mode, rebuilds row and
 * column groups if the mode changed, resets every flag and places bonuses; Init or Restart then
 * add the intro effects and set State to Gameplay. A move updates CellOpened, the dots and the
 * mistakes (or the Zen grids), then re-checks the touched row and column, colour completion and
 * game end, in that order. Most checks add effects as they change state, so the order of calls
 * sets the order in which effects are chained.
 */
namespace MosaicStateLib
{
    using CategoryTheoryLib;
    using DataBaseLib;
    using GuiLib;
    using InterfacesLib;
    using StateMachineDataLib;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UtilsLib;
    
    public class LevelProgress
    {
        /// <summary>
        /// Per-cell stagger in seconds: when several cells change in one move, the nth accepted
        /// cell waits n * 0.05 s, so three cells refresh at 0, 0.05 and 0.1 s.
        /// </summary>
        private const float MoveTimeout = 0.05f;
        private const float FillMoveTimeout = 0.15f;
        
        /// <summary>
        /// Mode the current state was built for. It only changes inside RefreshLevelDataFilter
        /// during Clear, so a mode requested mid-level waits for the next restart.
        /// </summary>
        public GameplayMode GameplayMode;
        
        /// <summary>
        /// Requested mode, set by the constructor and by SetGameplayMode. Clear compares it with
        /// GameplayMode and, when they differ, swaps it in and rebuilds the filter, groups and
        /// figures.
        /// </summary>
        private GameplayMode GameplayModeAfterRestart;
        
        /// <summary>
        /// Charge of each activatable bonus. The constructor adds only Eye and Area. Entries are
        /// replaced by new BonusState objects from CloneFill, CloneEmpty and CloneAdd; only
        /// OnUpdate works on the stored objects themselves.
        /// </summary>
        public readonly Dictionary<BonusType, BonusState> BonusState = new Dictionary<BonusType, BonusState>();
        
        /// <summary>
        /// One generator, created with the default seed, shared by bonus placement in GenerateBonus
        /// and by cell choice in MakeMoveEye.
        /// </summary>
        public readonly System.Random Random;
        
        public readonly DataBase DataBase;
        
        public readonly IStateMachinePmComplete StateMachinePm;
        
        public readonly LevelData LevelData;
        
        public readonly LevelNumber LevelNumber;
        
        /// <summary>
        /// One ColorProgress per colour slot. Each holds that colour's dot, mistake and Zen dot
        /// grids, its row and column LineProgress lists and its figures; dots are kept per colour,
        /// while CellOpened is shared by all colours.
        /// </summary>
        public readonly Array1<LevelColorSlot, ColorProgress> ColorProgressList;
        
        /// <summary>
        /// Cells revealed in the non-Zen modes. A correct SetColor opens a cell, and so does a
        /// wrong SetDot, which still costs a life.
        /// </summary>
        public readonly Array2<LevelGrid, bool> CellOpened;
        
        /// <summary>
        /// Bonus lying on each cell, None where there is none. GenerateBonus fills it, and
        /// CheckPickBonus sets a cell back to None once its bonus is collected.
        /// </summary>
        public readonly Array2<LevelGrid, BonusType> CellBonusType;
        
        /// <summary>
        /// Zen-mode cells the player has painted. ZenColor holds the painted colour and is only
        /// read where this flag is true.
        /// </summary>
        public readonly Array2<LevelGrid, bool> ZenCellOpened;
        
        public readonly Array2<LevelGrid, Index1<LevelColorSlot>> ZenColor;
        
        /// <summary>
        /// Maps each cell to the colour the rules use (GetColorLogic) and to the colour that is
        /// shown (GetColorVisual). RefreshLevelDataFilter picks the monochrome filter for Easy and
        /// the multicolour one for the other modes.
        /// </summary>
        public ILevelDataFilter LevelDataFilter;
        
        public ClickMode ClickMode;
        
        /// <summary>
        /// Colour the player is working in. Moves, dots and availability checks all act on this
        /// slot, and ColorProgressComplete moves it on to the next unfinished colour.
        /// </summary>
        public Index1<LevelColorSlot> SelectedColorIndex;
        
        /// <summary>
        /// Bonus armed for the next MakeMoveBonus call. ResetBonusProgress sets it back to None
        /// after the bonus is used or has nothing to reveal.
        /// </summary>
        public BonusType SelectedBonusType;
        
        /// <summary>
        /// Remaining lives. Clear sets 2, MakeMistake lowers it with a floor of -1, and a Life
        /// bonus raises it. Any value below 0 means the level is lost.
        /// </summary>
        public int Life;
        
        /// <summary>
        /// Mistakes made since the last Clear. Unlike Life it has no bound, and it feeds the star
        /// rating in GetStarCount.
        /// </summary>
        public int Mistake;
        
        /// <summary>
        /// Star bonuses collected. It drives only the panel counter and takes no part in
        /// GetStarCount.
        /// </summary>
        public int StarPicked;
        
        /// <summary>
        /// Set once every colour is complete, or forced by the cheat methods. A win also needs Life
        /// &gt;= 0, as CompletedWin checks.
        /// </summary>
        public bool Completed;
        
        public ZenResult ZenResult;
        
        public DateTime StartTime;
        
        /// <summary>
        /// Current star rating, recomputed by CheckGameComplete from Mistake and Life. A change
        /// adds a counter refresh effect, and the final value is passed to CompleteLevel.
        /// </summary>
        public int GemCount;
        
        /// <summary>
        /// Screen state. CheckGameComplete only decides win or lose while this is Gameplay, so once
        /// State is Win or Lose, later moves cannot end the level again.
        /// </summary>
        public StateType State;
        
        /// <summary>
        /// The mode starts as Unsellected and the requested mode is stored as pending. This
        /// makes the first Clear see a change, build the filter and generate the groups. For that
        /// reason Unsellected itself is rejected.
        /// </summary>
        public LevelProgress(LevelData levelData, LevelNumber levelNumber, bool init, GameplayMode gameplayMode, IStateMachinePmComplete stateMachinePm, DataBase dataBase)
        {
            if ((gameplayMode == GameplayMode.Unsellected))
            {
                throw new System.Exception();
            }
            GameplayMode = GameplayMode.Unsellected;
            GameplayModeAfterRestart = gameplayMode;
            DataBase = dataBase;
            StateMachinePm = stateMachinePm;
            Random = new System.Random();
            LevelData = levelData;
            LevelNumber = levelNumber;
            // Both bonuses get the same mode-dependent total fill time. Clear replaces them
            // straight after, with CloneFill for Eye and CloneEmpty for Area.
            int totalBonusFillTimeSecond = GameplayHelper.GetTotalBonusFillTimeSecond(gameplayMode);
            BonusState.Add(BonusType.Eye, new BonusState(BonusType.Eye, 0f, totalBonusFillTimeSecond));
            BonusState.Add(BonusType.Area, new BonusState(BonusType.Area, 0f, totalBonusFillTimeSecond));
            // One ColorProgress per slot, built from the level grid and data. Its row and column
            // group lists are filled later by Clear, through RefreshLevelDataFilter.
            ColorProgressList = new Array1<LevelColorSlot, ColorProgress>(SetInfoHelper.LevelColorSlot);
            foreach (Index1<LevelColorSlot> indexN in ColorProgressList.TraverseIndex())
            {
                ColorProgressList.Set(indexN, new ColorProgress(indexN, levelData.LevelGrid, levelData));
            }
            // All four shared grids are sized by LevelData.LevelGrid. They must exist before Clear
            // runs, because Clear resets them.
            CellOpened = new Array2<LevelGrid, bool>(LevelData.LevelGrid);
            CellBonusType = new Array2<LevelGrid, BonusType>(LevelData.LevelGrid);
            ZenCellOpened = new Array2<LevelGrid, bool>(LevelData.LevelGrid);
            ZenColor = new Array2<LevelGrid, Index1<LevelColorSlot>>(LevelData.LevelGrid);
            Clear();
            // With init false, the object stays in StateType.Start with no intro effects, and the
            // caller has to call Init or Restart to reach Gameplay.
            if (init)
            {
                Init();
            }
        }
        
        private void Clear()
        {
            // Must run first: it may switch the mode and filter, and GenerateBonus below reads
            // LevelDataFilter. Groups are rebuilt only when the mode actually changed; otherwise
            // the existing group objects are kept and only their flags are reset further down.
            RefreshLevelDataFilter();
            State = StateType.Start;
            // Two lives means the first two mistakes are survived; a third takes Life to -1 and
            // loses the level.
            Life = 2;
            Mistake = 0;
            StarPicked = 0;
            Completed = false;
            SelectedColorIndex = SetInfoHelper.LevelColorSlot.MinIndex;
            // Mistake was just reset to 0, so this is 3.
            GemCount = GetStarCount();
            StartTime = DateTime.Now;
            GenerateBonus();
            foreach (Index2<LevelGrid> index in CellOpened.TraverseIndex())
            {
                CellOpened.Set(index, false);
                ZenCellOpened.Set(index, false);
            }
            // Completion flags of every colour, line, group and figure are reset on the existing
            // objects; the group layout itself stays as generated.
            foreach (ColorProgress p in ColorProgressList)
            {
                p.Completed = false;
                foreach (Index2<LevelGrid> index in p.CellMistake.TraverseIndex())
                {
                    p.CellMistake.Set(index, false);
                    p.CellDot.Set(index, false);
                    p.ZenCellDot.Set(index, false);
                    p.ZenCellDotFixed.Set(index, false);
                }
                foreach (LineProgress<LevelRow> lp in p.RowProgressList)
                {
                    lp.Completed = false;
                    foreach (GroupProgress gp in lp.GroupProgressList)
                    {
                        gp.Completed = false;
                    }
                }
                foreach (LineProgress<LevelColumn> lp in p.ColumnProgressList)
                {
                    lp.Completed = false;
                    foreach (GroupProgress gp in lp.GroupProgressList)
                    {
                        gp.Completed = false;
                    }
                }
                foreach (FigureProgress fp in p.FigureProgressList)
                {
                    fp.Completed = false;
                }
            }
            // Eye starts the level charged and usable, while Area starts empty and must be charged
            // by collecting bonuses.
            BonusState[BonusType.Eye] = BonusState[BonusType.Eye].CloneFill();
            BonusState[BonusType.Area] = BonusState[BonusType.Area].CloneEmpty();
        }
        
        private void GenerateBonus()
        {
            // Scatters bonuses over cells whose logic colour is not empty. Five draws place Stars,
            // three place Lives, and sixteen place a random type from SetInfoHelper.OnlyBonusType,
            // so at most 24 cells carry a bonus. Each draw just sets the chosen cell, so if a cell
            // is drawn twice the later bonus replaces the earlier one. A level with no coloured
            // cells gets no bonuses.
            foreach (Index2<LevelGrid> index in CellBonusType.TraverseIndex())
            {
                CellBonusType.Set(index, BonusType.None);
            }
            // Candidates come from the filter, so in Easy the monochrome filter decides which
            // cells count as coloured.
            List<Index2<LevelGrid>> locList = LevelData.LevelGrid.Where((Func<Index2<LevelGrid>, bool>)(cellCoord => GameplayHelper.NotEmptyColor(LevelDataFilter.GetColorLogic(cellCoord)))).ToList<Index2<LevelGrid>>();
            foreach (var int0 in 5.Traverse())
            {
                if (locList.Any())
                {
                    Index2<LevelGrid> locK = locList.PeekRandom(Random);
                    CellBonusType.Set(locK, BonusType.Star);
                }
            }
            foreach (var int0 in 3.Traverse())
            {
                if (locList.Any())
                {
                    Index2<LevelGrid> locK = locList.PeekRandom(Random);
                    CellBonusType.Set(locK, BonusType.Life);
                }
            }
            List<BonusType> uBonusTypes = SetInfoHelper.OnlyBonusType;
            foreach (var int0 in 16.Traverse())
            {
                if (locList.Any())
                {
                    Index2<LevelGrid> locK = locList.PeekRandom(Random);
                    BonusType bonusType = uBonusTypes.GetRandom<BonusType>(Random);
                    CellBonusType.Set(locK, bonusType);
                }
            }
        }
        
        public MoveResult Restart()
        {
            // Convenience overload that starts from an empty MoveResult.
            MoveResult moveResult = new MoveResult();
            return Restart(moveResult);
        }
        
        public MoveResult Restart(MoveResult moveResult)
        {
            // Clear applies any mode queued by SetGameplayMode and resets all progress.
            // InitNewGame then runs with no predecessor and with effects off, so empty lines are
            // dotted without animation and no start message is shown.
            Clear();
            InitNewGame(moveResult, null, false);
            RestartMosaicFxProcess restartMosaicFxProcess = moveResult.Add<RestartMosaicFxProcess>(new RestartMosaicFxProcess());
            State = StateType.Gameplay;
            // Gameplay state is sent only after the restart animation finishes; the State field
            // changes at once.
            MosaicSetStateFxProcess mosaicSetStateFxProcess = moveResult.Add<MosaicSetStateFxProcess>(new MosaicSetStateFxProcess(StateType.Gameplay));
            mosaicSetStateFxProcess.StartAfter(restartMosaicFxProcess);
            return moveResult;
        }
        
        public MoveResult Init()
        {
            MoveResult moveResult = new MoveResult();
            // Intro chain: StartMosaic and SetState(Start) run at once; a 0.5 s timeout is
            // followed by ShowCell, then ShowGrid. The star count and the selected colour's
            // empty-line dots are hung after ShowGrid, followed by the start message.
            StartMosaicFxProcess startMosaicFxProcess = moveResult.Add<StartMosaicFxProcess>(new StartMosaicFxProcess());
            MosaicSetStateFxProcess mosaicSetStateFxProcess1 = moveResult.Add<MosaicSetStateFxProcess>(new MosaicSetStateFxProcess(StateType.Start));
            TimeoutFxProcess timeoutFxProcess = moveResult.Add<TimeoutFxProcess>(new TimeoutFxProcess(0.5f, FxProcess.GroupType.AfterStartMosaicFxProcess));
            ShowCellFxProcess showCellFxProcess = moveResult.Add<ShowCellFxProcess>(new ShowCellFxProcess());
            ShowGridFxProcess showGridFxProcess = moveResult.Add<ShowGridFxProcess>(new ShowGridFxProcess());
            showCellFxProcess.StartAfter(timeoutFxProcess);
            showGridFxProcess.StartAfter(showCellFxProcess);
            InitNewGame(moveResult, showGridFxProcess, true);
            State = StateType.Gameplay;
            MosaicSetStateFxProcess mosaicSetStateFxProcess2 = moveResult.Add<MosaicSetStateFxProcess>(new MosaicSetStateFxProcess(StateType.Gameplay));
            // Waits for every process added so far, the start message included, before the view
            // switches to Gameplay.
            mosaicSetStateFxProcess2.StartAfter(moveResult.TraverseFxProcess());
            return moveResult;
        }
        
        private void InitNewGame(MoveResult moveResult, FxProcess fxProcess, bool enableFx)
        {
            // Shows the initial star count. On Restart there is no predecessor, so it starts at
            // once.
            MosaicSetStarCountFxProcess mosaicSetStarCountFxProcess = moveResult.Add<MosaicSetStarCountFxProcess>(new MosaicSetStarCountFxProcess(GemCount));
            if ((fxProcess != null))
            {
                mosaicSetStarCountFxProcess.StartAfter(fxProcess);
            }
            // Every colour is prepared, but only the selected colour gets per-cell effects; see
            // InitColorProgress.
            foreach (Index1<LevelColorSlot> indexColorLogicN in SetInfoHelper.LevelColorSlot)
            {
                InitColorProgress(ColorProgressList.Get(indexColorLogicN), moveResult, fxProcess, enableFx);
            }
            ShowStartMessage(moveResult, enableFx);
        }
        
        private void ShowStartMessage(MoveResult moveResult, bool enableFx)
        {
            if (enableFx)
            {
                // The first sublevel of the first episode gets a message box with the first-level
                // text; every other level gets a short "Go" text. Either one waits for all earlier
                // effects.
                if (((LevelNumber.Episode == SetInfoHelper.EpisodeSet.MinIndex) && (LevelNumber.Sublevel == SetInfoHelper.SublevelSet.MinIndex)))
                {
                    ShowMessageFxProcess showMessageFxProcess = moveResult.Add<ShowMessageFxProcess>(new ShowMessageFxProcess(ShowMessageFxProcess.MessageType.MessageBox, LocalizedTextType.MosaicFirstLevelMessage));
                    showMessageFxProcess.StartAfter(moveResult.TraverseFxProcess());
                }
                else
                {
                    ShowMessageFxProcess showMessageFxProcess = moveResult.Add<ShowMessageFxProcess>(new ShowMessageFxProcess(ShowMessageFxProcess.MessageType.Text, LocalizedTextType.MosaicGo));
                    showMessageFxProcess.StartAfter(moveResult.TraverseFxProcess());
                }
            }
        }
        
        private void GenerateGroupColorProgress(ColorProgress colorProgress)
        {
            // Rebuilds this colour's groups for every row and column from the current filter. It
            // is called only from RefreshLevelDataFilter, when the mode changes.
            foreach (Index1<LevelRow> indexRowN in LevelData.LevelGrid.LevelRow)
            {
                GenerateGroupLineProgress<LevelRow>(colorProgress.ColorIndex, colorProgress.RowProgressList.Get(indexRowN), GetRowLine(indexRowN));
            }
            foreach (Index1<LevelColumn> indexColumnN in LevelData.LevelGrid.LevelColumn)
            {
                GenerateGroupLineProgress<LevelColumn>(colorProgress.ColorIndex, colorProgress.ColumnProgressList.Get(indexColumnN), GetColumnLine(indexColumnN));
            }
        }
        
        private void InitColorProgress(ColorProgress colorProgress, MoveResult moveResult, FxProcess fxProcess, bool enableFx)
        {
            // Lines with no group of this colour are completed and fully dotted at once. Effects
            // are added only for the selected colour, and only when enableFx is set.
            foreach (Index1<LevelRow> rowIndex in LevelData.LevelGrid.LevelRow)
            {
                CheckRowCompleteIfEmpty(colorProgress, rowIndex, moveResult, fxProcess, (((colorProgress.ColorIndex == SelectedColorIndex) && enableFx)));
            }
            foreach (Index1<LevelColumn> columnIndex in LevelData.LevelGrid.LevelColumn)
            {
                CheckColumnCompleteIfEmpty(colorProgress, columnIndex, moveResult, fxProcess, (((colorProgress.ColorIndex == SelectedColorIndex) && enableFx)));
            }
            // A colour absent from every line is marked complete here, with no effect added.
            CheckColorProgressCompleteIfEmpty(colorProgress);
        }
        
        private IEnumerable<Index1<LevelColorSlot>> GetRowLine(Index1<LevelRow> row)
        {
            foreach (Index1<LevelColumn> columnIndex in LevelData.LevelGrid.LevelColumn)
            {
                yield return LevelDataFilter.GetColorLogic(LevelData.LevelGrid.GetIndex(row, columnIndex));
            }
            // A trailing empty sentinel closes a run that touches the last cell, so
            // GenerateGroupLineProgress needs no separate end-of-line case. The sequence is one
            // longer than the number of columns.
            yield return LevelColorSlot.EmptyColor();
        }
        
        private IEnumerable<Index1<LevelColorSlot>> GetColumnLine(Index1<LevelColumn> column)
        {
            foreach (Index1<LevelRow> rowIndex in LevelData.LevelGrid.LevelRow)
            {
                yield return LevelDataFilter.GetColorLogic(LevelData.LevelGrid.GetIndex(rowIndex, column));
            }
            // Same sentinel as in GetRowLine, for a column.
            yield return LevelColorSlot.EmptyColor();
        }
        
        /// <summary>
        /// Finds each maximal run of currentColorindex in the line. lb is true while inside a run,
        /// ls0 is where that run started, and ls counts the runs finished so far, which gives each
        /// group its ordinal. A run is emitted when another colour or the sentinel is met, with
        /// length i - ls0. Example for colour A over A A B A plus sentinel: runs start at 0 (length
        /// 2) and at 3 (length 1), and both get GroupCount 2.
        /// </summary>
        private void GenerateGroupLineProgress<T1>(Index1<LevelColorSlot> currentColorindex, LineProgress<T1> lineProgress, IEnumerable<Index1<LevelColorSlot>> line)
        {
            bool lb = false;
            int ls0 = -1;
            int ls = 0;
            // Cleared first because this runs again whenever the mode changes.
            lineProgress.GroupProgressList.Clear();
            foreach (var lvpi0 in line.TraverseWithIndex<Index1<LevelColorSlot>>())
            {
                Index1<LevelColorSlot> indexLogicColorN = lvpi0.Object;
                int i = lvpi0.Index;
                if ((!lb))
                {
                    if (indexLogicColorN.IsEqual<Index1<LevelColorSlot>, Index1<LevelColorSlot>>(currentColorindex))
                    {
                        lb = true;
                        ls0 = i;
                    }
                }
                else
                {
                    if (indexLogicColorN.NotEqual<Index1<LevelColorSlot>, Index1<LevelColorSlot>>(currentColorindex))
                    {
                        lineProgress.GroupProgressList.Add(new GroupProgress((i - ls0), ls0, lineProgress.LineType, lineProgress.Index.Value, ls));
                        ls = (ls + 1);
                        lb = false;
                    }
                }
            }
            // The total run count is only known after the scan, so it is written back to every
            // group.
            foreach (GroupProgress gp in lineProgress.GroupProgressList)
            {
                gp.GroupCount = ls;
            }
        }
        
        public Cortege2<bool, MoveResult> MakeMove(BotMove botMove)
        {
            // Bot step: if the bot wants another colour, only the switch is made and First is
            // false, so the caller can ask again; otherwise the single-cell move is made and First
            // is true.
            if ((SelectedColorIndex != botMove.SelectedColorIndex))
            {
                return new Cortege2<bool, MoveResult>(false, SwitchColor(botMove.SelectedColorIndex));
            }
            else
            {
                MoveResult moveResult = null;
                moveResult = MakeMove(botMove.CellCoord.Singleton(), botMove.ClickAction);
                // A bot move must be logically forced, so any mistake throws; by then the move's
                // state changes have already been applied.
                if ((moveResult.MistakeCount > 0))
                {
                    throw new System.Exception("BOT MISTAKE !");
                }
                else
                {
                    return new Cortege2<bool, MoveResult>(true, moveResult);
                }
            }
        }
        
        public MoveResult CheatCompleteWin(int star)
        {
            MoveResult moveResult = new MoveResult();
            Completed = true;
            // Mistake is set so that GetStarCount gives the requested rating: 1 sets Mistake 2 (1
            // star), 2 sets Mistake 1 (2 stars), 3 sets Mistake 0 (3 stars). Any other value keeps
            // the current Mistake.
            switch (star)
            {
                case 1:
                    {
                        Mistake = 2;
                        break;
                    }
                case 2:
                    {
                        Mistake = 1;
                        break;
                    }
                case 3:
                    {
                        Mistake = 0;
                        break;
                    }
            }
            // Life 1 makes CompletedWin true. CheckGameComplete only ends the level while State is
            // Gameplay, so this has no end effect before Init or after the level has ended.
            Life = 1;
            CheckGameComplete(moveResult);
            return moveResult;
        }
        
        public MoveResult CheatCompleteLose()
        {
            MoveResult moveResult = new MoveResult();
            Completed = true;
            // Life -1 makes CompletedLose true. CheckGameComplete tests that before the win, so
            // the Completed flag set above does not lead to a win.
            Life = -1;
            CheckGameComplete(moveResult);
            return moveResult;
        }
        
        public MoveResult SwitchColor(Index1<LevelColorSlot> colorIndex)
        {
            // The colour is taken as given. The flash hint is recomputed because the suggested
            // colour depends on the selection.
            SelectedColorIndex = colorIndex;
            MoveResult moveResult = new MoveResult();
            moveResult.Add<SwitchColorFxProcess>(new SwitchColorFxProcess(colorIndex, false, false, FxProcess.GroupType.SwitchColor));
            CheckColorButtonFlash(moveResult);
            return moveResult;
        }
        
        public MoveResult MakeMoveBonus(Index2<LevelGrid> centerCellCoord)
        {
            // Dispatches on the bonus armed earlier. With None or any other type selected it
            // throws, with the type name as the message.
            switch (SelectedBonusType)
            {
                case BonusType.Eye:
                    {
                        return MakeMoveEye();
                    }
                case BonusType.Area:
                    {
                        return MakeMoveArea(centerCellCoord);
                    }
                default:
                    {
                        throw new System.Exception(SelectedBonusType.ToString());
                    }
            }
        }
        
        private MoveResult MakeMoveEye()
        {
            var bonusState = BonusState[BonusType.Eye];
            int count = GameplayHelper.GetEyeCellCount();
            MoveResult moveResult = new MoveResult();
            // If no unopened cell of the selected colour remains, the bonus is deselected but
            // keeps its charge, and Unable is set.
            if (!LevelData.LevelGrid.Any(this.AvailableToOpen))
            {
                ResetBonusProgress(BonusType.Eye, moveResult, false);
                moveResult.Unable = true;
                return moveResult;
            }
            List<FxProcess> useBonusEyeFxProcessList = new List<FxProcess>();
            foreach (var int0 in count.Traverse())
            {
                // The candidate list is rebuilt each round because the previous round opened a
                // cell. Once no candidates are left, the remaining rounds do nothing, so fewer
                // than GetEyeCellCount cells may open.
                var locOpenableCellCoordList =
                    (from cellCoord in LevelData.LevelGrid
                     where AvailableToOpen(cellCoord)
                     select cellCoord).ToList();
                if (locOpenableCellCoordList.Any())
                {
                    Index2<LevelGrid> cellCoord = locOpenableCellCoordList.GetRandom(Random);
                    LevelChangeset setColorLevelChangeset = LevelChangeset.SetColor(cellCoord);
                    // Applying a SetColor changeset opens the cell through LevelChangeset. Bonuses
                    // lying on revealed cells are not collected, because CheckPickBonus is not
                    // called here.
                    setColorLevelChangeset.Apply(this);
                    UseEyeBonusFxProcess useBonusEyeFxProcess = moveResult.Add<UseEyeBonusFxProcess>(new UseEyeBonusFxProcess(cellCoord));
                    RefreshCellFxProcess refreshCellFxProcess = moveResult.Add<RefreshCellFxProcess>(new RefreshCellFxProcess(cellCoord, true, true, FxProcess.GroupType.BonusCellOpen));
                    AddWaveFxProcess addWaveFxProcess = moveResult.Add<AddWaveFxProcess>(new AddWaveFxProcess(cellCoord, 0.4f, PositionModificatorType.Impact));
                    AddExplosionFxProcess addExplosionFxProcess = moveResult.Add<AddExplosionFxProcess>(new AddExplosionFxProcess(cellCoord, ExplosionType.PuzzleWaveRed));
                    // Refresh, wave and explosion all start together after this cell's use
                    // animation.
                    refreshCellFxProcess.StartAfter(useBonusEyeFxProcess);
                    addWaveFxProcess.StartAfter(useBonusEyeFxProcess);
                    addExplosionFxProcess.StartAfter(useBonusEyeFxProcess);
                    AddRefreshFxProcess(cellCoord, moveResult, useBonusEyeFxProcess);
                    CheckCompleteCell(setColorLevelChangeset, moveResult, useBonusEyeFxProcess);
                    useBonusEyeFxProcessList.Add(useBonusEyeFxProcess);
                }

            }
            // One grid shake after every reveal animation; ResetBonusProgress then empties the
            // charge.
            AddGridShakeFxProcess addGridShakeFxProcess = moveResult.Add<AddGridShakeFxProcess>(new AddGridShakeFxProcess());
            addGridShakeFxProcess.StartAfter(useBonusEyeFxProcessList);
            ResetBonusProgress(BonusType.Eye, moveResult, true);
            CheckColorButtonFlash(moveResult);
            return moveResult;
        }
        
        private MoveResult MakeMoveArea(Index2<LevelGrid> centerCellCoord)
        {
            var bonusState = BonusState[BonusType.Area];
            MoveResult moveResult = new MoveResult();
            // A zero-length timeout serves as the common start for every cell refresh and
            // completion check of the area.
            TimeoutFxProcess timeoutFxProcess = moveResult.Add<TimeoutFxProcess>(new TimeoutFxProcess(0, FxProcess.GroupType.CellOpenTimeout));
            // If no cell of the area pattern around the centre can be opened, Unable is returned
            // without deselecting the bonus or spending its charge.
            if (!GameplayHelper.GetAreaCellList().Select((deltaCellCoord => centerCellCoord.Plus(deltaCellCoord))).Any(this.CanOpenAreaCell))
            {
                moveResult.Unable = true;
                return moveResult;
            }
            foreach (var indexDelta in GameplayHelper.GetAreaCellList())
            {
                Index2<LevelGrid> cellCoord = centerCellCoord.Plus(indexDelta);
                if (CanOpenAreaCell(cellCoord))
                {
                    Index1<LevelColorSlot> colorIndex = LevelDataFilter.GetColorLogic(cellCoord);
                    // Cells of the selected colour are opened and all others get a dot in the
                    // selected colour, so this bonus never costs a life. Example: with A selected
                    // and an area over cells of colour A, colour B and empty, the A cell opens and
                    // the other two are dotted for A.
                    LevelChangeset levelChangeset = colorIndex.IsEqual<Index1<LevelColorSlot>, Index1<LevelColorSlot>>(SelectedColorIndex) ? LevelChangeset.SetColor(cellCoord) : LevelChangeset.SetDot(cellCoord, SelectedColorIndex);
                    levelChangeset.Apply(this);
                    RefreshCellFxProcess refreshCellFxProcess = moveResult.Add<RefreshCellFxProcess>(new RefreshCellFxProcess(cellCoord, true, true, FxProcess.GroupType.BonusCellOpen));
                    AddRefreshFxProcess(cellCoord, moveResult, timeoutFxProcess);
                    CheckCompleteCell(levelChangeset, moveResult, timeoutFxProcess);
                }
            }
            // Explosion, wave and shake have no predecessor and start with the move.
            moveResult.Add<AddExplosionFxProcess>(new AddExplosionFxProcess(centerCellCoord, ExplosionType.PuzzleWaveRed2));
            moveResult.Add<AddWaveFxProcess>(new AddWaveFxProcess(centerCellCoord, 0.4f, PositionModificatorType.Wave));
            moveResult.Add<AddGridShakeFxProcess>(new AddGridShakeFxProcess());
            ResetBonusProgress(BonusType.Area, moveResult, true);
            CheckColorButtonFlash(moveResult);
            return moveResult;
        }

        private bool CanOpenAreaCell(Index2<LevelGrid> cellCoord)
        {
            // InRange comes first and && short-circuits, so offsets that leave the grid near its
            // edges are dropped before any grid read.
            return LevelData.InRange(cellCoord) && !CellOpened.Get(cellCoord) && !ColorProgressList.Get(SelectedColorIndex).CellDot.Get(cellCoord);
        }

        private void ResetBonusProgress(BonusType bonusType, MoveResult moveResult, bool used)
        {
            // With used false (Eye with nothing to reveal) only the selection is cleared; with
            // used true the charge is also replaced by an empty clone and the bonus button
            // refreshed.
            SelectedBonusType = BonusType.None;
            if (used)
            {
                var bonusState = BonusState[bonusType].CloneEmpty();
                BonusState[bonusType] = bonusState;
                moveResult.Add<RefreshBonusFxProcess>(new RefreshBonusFxProcess(bonusType, bonusState, false, FxProcess.GroupType.DeleteFxProcess));
            }
            moveResult.Add<RefreshBonusSelectionFxProcess>(new RefreshBonusSelectionFxProcess(SelectedBonusType));
        }
        
        private Func<Index2<LevelGrid>, bool> AvailableToOpen(Index1<LevelColorSlot> colorIndex)
        {
            // Builds a predicate that compares the visual colour with the given slot, unlike the
            // single-cell overload below, which compares the logic colour with the selection.
            return cellCoord => LevelDataFilter.GetColorVisual(cellCoord).IsEqual(colorIndex) && !CellOpened.Get(cellCoord);
        }
        
        private bool AvailableToOpen(Index2<LevelGrid> cellCoord)
        {
            // A cell that a correct SetColor in the selected colour would open.
            return LevelDataFilter.GetColorLogic(cellCoord).IsEqual(SelectedColorIndex) && !CellOpened.Get(cellCoord);
        }

        private bool AvailableToDot(Index2<LevelGrid> cellCoord)
        {
            var colorIndex = LevelDataFilter.GetColorLogic(cellCoord);
            // A cell that may be dotted in the selected colour: either empty, or of another colour
            // and unopened, and in both cases not yet dotted in the selected colour.
            return (GameplayHelper.IsEmptyColor(colorIndex) || (colorIndex.NotEqual(SelectedColorIndex) && !CellOpened.Get(cellCoord))) && !ColorProgressList.Get(SelectedColorIndex).CellDot.Get(cellCoord);
        }
        
        private List<Cortege3<Index2<LevelGrid>, Index2<LevelGrid>, int>> GetFillCellCoordList(Index2<LevelGrid> centerCellCoord, int iterationCount, Index1<LevelColorSlot> colorIndex)
        {
            // Breadth-first wave from centerCellCoord over iterationCount rounds. Each entry is
            // (cell, cell it was reached from, round); the centre is (c, c, 0). Only cells whose
            // logic colour equals colorIndex spread the wave, so a neighbour of another colour is
            // listed but spreads no further. Each cell is listed once, with the first parent that
            // reached it in the earliest round. Example: an A centre next to A cells gives them
            // round 1, and their unlisted neighbours round 2.
            List<Cortege3<Index2<LevelGrid>, Index2<LevelGrid>, int>> result = new List<Cortege3<Index2<LevelGrid>, Index2<LevelGrid>, int>>
            {
                new Cortege3<Index2<LevelGrid>, Index2<LevelGrid>, int>(centerCellCoord, centerCellCoord, 0)
            };
            Dictionary<Index2<LevelGrid>, Index2<LevelGrid>> allWavePart = new Dictionary<Index2<LevelGrid>, Index2<LevelGrid>>
            {
                { centerCellCoord, centerCellCoord },
            };
            Dictionary<Index2<LevelGrid>, Index2<LevelGrid>> lastWavePart = new Dictionary<Index2<LevelGrid>, Index2<LevelGrid>>
            {
                { centerCellCoord, centerCellCoord },
            };
            Dictionary<Index2<LevelGrid>, Index2<LevelGrid>> currentWavePart = new Dictionary<Index2<LevelGrid>, Index2<LevelGrid>>();
            foreach (var i0 in iterationCount.Traverse())
            {
                foreach (var pair in lastWavePart)
                {
                    Index2<LevelGrid> cellCoord = pair.Key;
                    if (LevelDataFilter.GetColorLogic(cellCoord).IsEqual(colorIndex))
                    {
                        foreach (var cell in cellCoord.TraverseNear())
                        {
                            if (LevelData.InRange(cell) && !allWavePart.ContainsKey(cell) && !currentWavePart.ContainsKey(cell))
                            {
                                currentWavePart.Add(cell, cellCoord);
                            }
                        }
                    }
                }
                // After the swap the new frontier is in lastWavePart, and the old one, now in
                // currentWavePart, is cleared for reuse in the next round.
                Helper.Swap(ref lastWavePart, ref currentWavePart);
                currentWavePart.Clear();
                foreach (var pair in lastWavePart)
                {
                    Index2<LevelGrid> cellCoord = pair.Key;
                    Index2<LevelGrid> prewCellCoord = pair.Value;
                    allWavePart.Add(cellCoord, prewCellCoord);
                    result.Add(new Cortege3<Index2<LevelGrid>, Index2<LevelGrid>, int>(cellCoord, prewCellCoord, i0 + 1));
                }
            }
            return result;
        }
        
        public MoveResult MakeMove(IEnumerable<Index2<LevelGrid>> cellCoordList, ClickAction clickAction)
        {
            // Zen uses its own painting rules; every other mode shares the rules that cost lives.
            // A click action other than SetColor or SetDot throws.
            if (GameplayMode == GameplayMode.Zen)
            {
                switch (clickAction)
                {
                    case ClickAction.SetColor:
                        {
                            return ZenMakeMoveColor(cellCoordList);
                        }
                    case ClickAction.SetDot:
                        {
                            return ZenMakeMoveDot(cellCoordList);
                        }
                    default:
                        {
                            throw new ImpossibleCaseException();
                        }
                }
            }
            switch (clickAction)
            {
                case ClickAction.SetColor:
                    {
                        return MakeMoveColor(cellCoordList);
                    }
                case ClickAction.SetDot:
                    {
                        return MakeMoveDot(cellCoordList);
                    }
                default:
                    {
                        throw new ImpossibleCaseException();
                    }
            }
        }

        private MoveResult ZenMakeMoveColor(IEnumerable<Index2<LevelGrid>> cellCoordList)
        {
            MoveResult moveResult = new MoveResult();
            float timeout = 0.0f;
            List<CellMoveInfo> cellMoveInfoList = new List<CellMoveInfo>();
            // Each accepted cell pushes the next cell's delay up by MoveTimeout, and skipped cells
            // add nothing. Zen has no lives, so the whole list is processed.
            foreach (Index2<LevelGrid> cellCoord in cellCoordList)
            {
                CellMoveInfo cellMoveInfo = ZenMakeMoveColor(SelectedColorIndex, cellCoord, moveResult, timeout);
                if (cellMoveInfo != null)
                {
                    timeout += MoveTimeout;
                    cellMoveInfoList.Add(cellMoveInfo);
                }
            }
            return ZenCheckCellMoveInfoList(moveResult, cellMoveInfoList);
        }

        private MoveResult MakeMoveColor(IEnumerable<Index2<LevelGrid>> cellCoordList)
        {
            MoveResult moveResult = new MoveResult();
            float timeout = 0.0f;
            List<CellMoveInfo> cellMoveInfoList = new List<CellMoveInfo>();
            foreach (Index2<LevelGrid> cellCoord in cellCoordList)
            {
                CellMoveInfo cellMoveInfo = MakeMoveColor(SelectedColorIndex, cellCoord, moveResult, timeout);
                if (cellMoveInfo != null)
                {
                    timeout += MoveTimeout;
                    cellMoveInfoList.Add(cellMoveInfo);
                }
                // Stops right after the move that takes Life below 0, so cells after the losing
                // mistake stay untouched.
                if (Life < 0)
                {
                    break;
                }
            }
            return CheckCellMoveInfoList(moveResult, cellMoveInfoList);
        }

        private MoveResult ZenMakeMoveDot(IEnumerable<Index2<LevelGrid>> cellCoordList)
        {
            MoveResult moveResult = new MoveResult();
            float timeout = 0.0f;
            List<CellMoveInfo> cellMoveInfoList = new List<CellMoveInfo>();
            // Same delay pattern as ZenMakeMoveColor; each accepted cell toggles a Zen dot.
            foreach (Index2<LevelGrid> cellCoord in cellCoordList)
            {
                CellMoveInfo cellMoveInfo = ZenMakeMoveDot(SelectedColorIndex, cellCoord, moveResult, timeout);
                if (cellMoveInfo != null)
                {
                    cellMoveInfoList.Add(cellMoveInfo);
                    timeout += MoveTimeout;
                }
            }
            return ZenCheckCellMoveInfoList(moveResult, cellMoveInfoList);
        }
        
        private MoveResult MakeMoveDot(IEnumerable<Index2<LevelGrid>> cellCoordList)
        {
            MoveResult moveResult = new MoveResult();
            float timeout = 0.0f;
            List<CellMoveInfo> cellMoveInfoList = new List<CellMoveInfo>();
            foreach (Index2<LevelGrid> cellCoord in cellCoordList)
            {
                CellMoveInfo cellMoveInfo = MakeMoveDot(SelectedColorIndex, cellCoord, moveResult, timeout);
                if (cellMoveInfo != null)
                {
                    timeout += MoveTimeout;
                    cellMoveInfoList.Add(cellMoveInfo);
                }
                // As in MakeMoveColor, processing stops after the losing mistake.
                if (Life < 0)
                {
                    break;
                }
            }
            return CheckCellMoveInfoList(moveResult, cellMoveInfoList);
        }

        private MoveResult CheckCellMoveInfoList(MoveResult moveResult, IEnumerable<CellMoveInfo> cellMoveInfoList)
        {
            // Runs after every cell of the move has been applied. Bonuses are collected only if
            // the player is still alive at the end of the whole move, and only for cells flagged
            // CheckBonus, which MakeMoveColor sets only for a correctly opened cell.
            bool bBot = Life >= 0;
            foreach (CellMoveInfo cellMoveInfo in cellMoveInfoList)
            {
                if (cellMoveInfo.CheckBonus && bBot)
                {
                    CheckPickBonus(cellMoveInfo.LevelChangeset.CellCoord, moveResult, cellMoveInfo.FxProcess);
                }
                // Each cell's completion check is chained after that cell's own timeout, so its
                // line effects follow its redraw.
                CheckCompleteCell(cellMoveInfo.LevelChangeset, moveResult, cellMoveInfo.FxProcess);
            }
            CheckColorButtonFlash(moveResult);
            return moveResult;
        }

        private MoveResult ZenCheckCellMoveInfoList(MoveResult moveResult, IEnumerable<CellMoveInfo> cellMoveInfoList)
        {
            // Zen moves collect no bonuses and do not recompute the colour hint.
            foreach (CellMoveInfo cellMoveInfo in cellMoveInfoList)
            {
                ZenCheckCompleteCell(cellMoveInfo.LevelChangeset, moveResult, cellMoveInfo.FxProcess);
            }
            return moveResult;
        }

        private void CheckColorButtonFlash(MoveResult moveResult)
        {
            // Chooses which colour button flashes as a hint, by running the bot solver on each
            // colour and counting the SetColor and SetDot moves it can deduce. Order of
            // preference: no flash in Expert; no flash while the selected colour still has open
            // moves; otherwise flash the colour with most open moves; otherwise no flash if the
            // selected colour has dot moves; otherwise flash the colour with most dot moves.
            // Example: selected A has 0 opens, B has 2 and C has 5, so C flashes.
            BotController botController = new BotController(this);
            var switchColorCount = new Dictionary<Index1<LevelColorSlot>, Cortege2<int, int>>();
            foreach (ColorProgress cp in ColorProgressList)
            {
                List<BotMove> botMoveList = new List<BotMove>();
                botController.CalcIterationColor(botMoveList, cp);
                switchColorCount[cp.ColorIndex] = new Cortege2<int, int>(
                    botMoveList.Count(move => move.ClickAction == ClickAction.SetColor),
                    botMoveList.Count(move => move.ClickAction == ClickAction.SetDot));
            }
            if (GameplayMode == GameplayMode.Expert)
            {
                moveResult.Add<SetColorButtonFlashFxProcess>(new SetColorButtonFlashFxProcess(Maybe<Index1<LevelColorSlot>>.Nothing()));
                return;
            }
            if (switchColorCount[SelectedColorIndex].First > 0)
            {
                moveResult.Add<SetColorButtonFlashFxProcess>(new SetColorButtonFlashFxProcess(Maybe<Index1<LevelColorSlot>>.Nothing()));
                return;
            }
            if (switchColorCount.Any(pair => pair.Value.First > 0))
            {
                var cortege = switchColorCount.Select(pair => new Cortege2<Index1<LevelColorSlot>, int>(pair.Key, pair.Value.First)).MaximizeCustom(pair => pair.Second, CompareHelper.CompareInt);
                moveResult.Add<SetColorButtonFlashFxProcess>(new SetColorButtonFlashFxProcess(new Maybe<Index1<LevelColorSlot>>(cortege.First)));
                return;
            }
            if (switchColorCount[SelectedColorIndex].Second > 0)
            {
                moveResult.Add<SetColorButtonFlashFxProcess>(new SetColorButtonFlashFxProcess(Maybe<Index1<LevelColorSlot>>.Nothing()));
                return;
            }
            var cortege2 = switchColorCount.Select(pair => new Cortege2<Index1<LevelColorSlot>, int>(pair.Key, pair.Value.Second)).MaximizeCustom(pair => pair.Second, CompareHelper.CompareInt);
            moveResult.Add<SetColorButtonFlashFxProcess>(new SetColorButtonFlashFxProcess(new Maybe<Index1<LevelColorSlot>>(cortege2.First)));
        }
        
        private CellMoveInfo ZenMakeMoveColor(Index1<LevelColorSlot> colorIndex, Index2<LevelGrid> cellCoord, MoveResult moveResult, float timeout)
        {
            // Fixed dots from empty lines cannot be painted over, and neither can a cell whose
            // current paint belongs to a colour already completed.
            if (ColorProgressList.Get(colorIndex).ZenCellDotFixed.Get(cellCoord))
            {
                return null;
            }
            if (ZenCellOpened.Get(cellCoord) && ColorProgressList.Get(ZenColor.Get(cellCoord)).Completed)
            {
                return null;
            }
            TimeoutFxProcess timeoutFxProcess = moveResult.Add<TimeoutFxProcess>(new TimeoutFxProcess(timeout, FxProcess.GroupType.CellOpenTimeout));
            // Painting overwrites any earlier Zen colour and clears this colour's Zen dot on the
            // cell.
            ZenCellOpened.Set(cellCoord, true);
            ZenColor.Set(cellCoord, colorIndex);
            ColorProgressList.Get(colorIndex).ZenCellDot.Set(cellCoord, false);
            AddRefreshFxProcess(cellCoord, moveResult, timeoutFxProcess);
            // CheckBonus is false: Zen never collects bonuses.
            return new CellMoveInfo(LevelChangeset.SetColor(cellCoord), timeoutFxProcess, false);
        }
        
        private CellMoveInfo MakeMoveColor(Index1<LevelColorSlot> colorIndex, Index2<LevelGrid> cellCoord, MoveResult moveResult, float timeout)
        {
            // Cells already opened, or already dotted in this colour, return null, so the caller
            // does not advance the delay for them.
            if (CellOpened.Get(cellCoord))
            {
                return null;
            }
            if (ColorProgressList.Get(colorIndex).CellDot.Get(cellCoord))
            {
                return null;
            }
            TimeoutFxProcess timeoutFxProcess = moveResult.Add<TimeoutFxProcess>(new TimeoutFxProcess(timeout, FxProcess.GroupType.CellOpenTimeout));
            Index1<LevelColorSlot> logicCellColorIndex = LevelDataFilter.GetColorLogic(cellCoord);
            // Correct guess: the cell is dotted in every other colour, since it cannot belong to
            // them, and then opened.
            if (logicCellColorIndex.IsEqual<Index1<LevelColorSlot>, Index1<LevelColorSlot>>(colorIndex))
            {
                foreach (Index1<LevelColorSlot> index in SetInfoHelper.LevelColorSlot)
                {
                    if (colorIndex.NotEqual<Index1<LevelColorSlot>, Index1<LevelColorSlot>>(index))
                    {
                        ColorProgressList[index].CellDot.Set(cellCoord, true);
                    }
                }
                CellOpened.Set(cellCoord, true);
                AddRefreshFxProcess(cellCoord, moveResult, timeoutFxProcess);
                return new CellMoveInfo(LevelChangeset.SetColor(cellCoord), timeoutFxProcess, true);
            }
            // Wrong guess: it costs a life, and the cell is flagged as a mistake and dotted in
            // this colour so it cannot be tried again. The changeset is a SetDot for this colour,
            // so CheckCompleteCell re-checks only this colour.
            MakeMistake(cellCoord, moveResult, timeoutFxProcess);
            ColorProgressList[colorIndex].CellMistake.Set(cellCoord, true);
            ColorProgressList[colorIndex].CellDot.Set(cellCoord, true);
            AddRefreshFxProcess(cellCoord, moveResult, timeoutFxProcess);
            return new CellMoveInfo(LevelChangeset.SetDot(cellCoord, colorIndex), timeoutFxProcess, false);
        }
        
        private CellMoveInfo ZenMakeMoveDot(Index1<LevelColorSlot> colorIndex, Index2<LevelGrid> cellCoord, MoveResult moveResult, float timeout)
        {
            // Same locks as in ZenMakeMoveColor.
            if (ColorProgressList.Get(colorIndex).ZenCellDotFixed.Get(cellCoord))
            {
                return null;
            }
            if (ZenCellOpened.Get(cellCoord) && ColorProgressList.Get(ZenColor.Get(cellCoord)).Completed)
            {
                return null;
            }
            TimeoutFxProcess timeoutFxProcess = moveResult.Add<TimeoutFxProcess>(new TimeoutFxProcess(timeout, FxProcess.GroupType.CellOpenTimeout));
            // Works as a toggle: a cell already dotted or painted is cleared back to blank
            // (RemoveColor), and a blank cell gets this colour's Zen dot.
            if ((ColorProgressList.Get(colorIndex).ZenCellDot.Get(cellCoord) || ZenCellOpened.Get(cellCoord)))
            {
                ZenCellOpened.Set(cellCoord, false);
                if (!ColorProgressList.Get(colorIndex).ZenCellDotFixed.Get(cellCoord))
                {
                    ColorProgressList.Get(colorIndex).ZenCellDot.Set(cellCoord, false);
                }
                AddRefreshFxProcess(cellCoord, moveResult, timeoutFxProcess);
                return new CellMoveInfo(LevelChangeset.RemoveColor(cellCoord), timeoutFxProcess, false);
            }
            ColorProgressList.Get(colorIndex).ZenCellDot.Set(cellCoord, true);
            AddRefreshFxProcess(cellCoord, moveResult, timeoutFxProcess);
            return new CellMoveInfo(LevelChangeset.SetDot(cellCoord, colorIndex), timeoutFxProcess, false);
        }
        
        private CellMoveInfo MakeMoveDot(Index1<LevelColorSlot> colorIndex, Index2<LevelGrid> cellCoord, MoveResult moveResult, float timeout)
        {
            if (CellOpened.Get(cellCoord))
            {
                return null;
            }
            if (ColorProgressList.Get(colorIndex).CellDot.Get(cellCoord))
            {
                return null;
            }
            TimeoutFxProcess timeoutFxProcess = moveResult.Add<TimeoutFxProcess>(new TimeoutFxProcess(timeout, FxProcess.GroupType.CellOpenTimeout));
            Index1<LevelColorSlot> logicCellColorIndex = LevelDataFilter.GetColorLogic(cellCoord);
            // Correct dot: the cell is really another colour or empty, so it is dotted in the
            // selected colour.
            if (logicCellColorIndex.NotEqual<Index1<LevelColorSlot>, Index1<LevelColorSlot>>(colorIndex))
            {
                ColorProgressList.Get(colorIndex).CellDot.Set(cellCoord, true);
                AddRefreshFxProcess(cellCoord, moveResult, timeoutFxProcess);
                return new CellMoveInfo(LevelChangeset.SetDot(cellCoord, colorIndex), timeoutFxProcess, false);
            }
            // Dotting a cell of the selected colour is a mistake. The cell is opened anyway, so
            // the answer is revealed, but CheckBonus is false, so no bonus is collected for it.
            MakeMistake(cellCoord, moveResult, timeoutFxProcess);
            CellOpened.Set(cellCoord, true);
            AddRefreshFxProcess(cellCoord, moveResult, timeoutFxProcess);
            return new CellMoveInfo(LevelChangeset.SetColor(cellCoord), timeoutFxProcess, false);
        }
        
        private void MakeMistake(Index2<LevelGrid> cellCoord, MoveResult result, FxProcess fxProcess)
        {
            // Life has a floor of -1, while Mistake keeps counting. Example: at Life 0 a mistake
            // gives -1; another mistake leaves -1 and raises Mistake again. MistakeCount on the
            // result lets MakeMove(BotMove) detect bot errors.
            Life--;
            Mistake++;
            Helper.LimitDown(ref Life, -1);
            result.MistakeCount++;
            RefreshPanelFxProcess refreshPanelFxProcess = result.Add<RefreshPanelFxProcess>(new RefreshPanelFxProcess(BonusType.Life, Life, false, FxProcess.GroupType.Mistake));
            AddExplosionFxProcess addExplosionFxProcess = result.Add<AddExplosionFxProcess>(new AddExplosionFxProcess(cellCoord, ExplosionType.Sparcle));
            // The panel refresh and the sparkle start after the cell's own timeout.
            refreshPanelFxProcess.StartAfter(fxProcess);
            addExplosionFxProcess.StartAfter(fxProcess);
        }
        
        private void CheckPickBonus(Index2<LevelGrid> cellCoord, MoveResult moveResult, FxProcess fxProcess)
        {
            // Life and Star bonuses raise their counters. Every other type adds 0.34 to that
            // bonus's charge through CloneAdd. The fly animation follows the cell's effect, and
            // the panel or button refresh follows the fly.
            BonusType bonusType = CellBonusType.Get(cellCoord);
            if (bonusType != BonusType.None)
            {
                FxProcess pickFxProcess = null;
                FxProcess refreshFxProcess = null;
                switch (bonusType)
                {
                    case BonusType.Life:
                        {
                            Life++;
                            pickFxProcess = new PickBonusFxProcess(cellCoord, bonusType);
                            refreshFxProcess = new RefreshPanelFxProcess(bonusType, Life, true, FxProcess.GroupType.AfterBonusFly);
                            break;
                        }
                    case BonusType.Star:
                        {
                            StarPicked++;
                            pickFxProcess = new PickBonusFxProcess(cellCoord, bonusType);
                            refreshFxProcess = new RefreshPanelFxProcess(bonusType, StarPicked, true, FxProcess.GroupType.AfterBonusFly);
                            break;
                        }
                    default:
                        {
                            BonusState bonusState = BonusState[bonusType].CloneAdd(0.34f);
                            BonusState[bonusType] = bonusState;
                            pickFxProcess = new PickBonusFxProcess(cellCoord, bonusType);
                            refreshFxProcess = new RefreshBonusFxProcess(bonusType, bonusState, true, FxProcess.GroupType.AfterBonusFly);
                            break;
                        }
                }
                pickFxProcess.StartAfter(fxProcess);
                if ((refreshFxProcess != null))
                {
                    refreshFxProcess.StartAfter(pickFxProcess);
                }
                moveResult.Add<FxProcess>(pickFxProcess);
                if ((refreshFxProcess != null))
                {
                    moveResult.Add<FxProcess>(refreshFxProcess);
                }
                // The cell is cleared, so each bonus is collected once.
                CellBonusType.Set(cellCoord, BonusType.None);
            }
        }

        private void AddRefreshFxProcess(Index2<LevelGrid> cellCoord, MoveResult moveResult, FxProcess fxProcess)
        {
            // Standard cell redraw in the CellOpen group; ColorProgressComplete waits on this
            // group.
            RefreshCellFxProcess refreshCellFxProcess = moveResult.Add<RefreshCellFxProcess>(new RefreshCellFxProcess(cellCoord, true, true, FxProcess.GroupType.CellOpen));
            refreshCellFxProcess.StartAfter(fxProcess);
        }

        private void ZenCheckCompleteCell(LevelChangeset levelChangeset, MoveResult moveResult, FxProcess fxProcess)
        {
            // Every colour is re-checked, since painting or clearing a Zen cell can change the
            // runs of both the old colour and the new one.
            foreach (Index1<LevelColorSlot> indexN in SetInfoHelper.LevelColorSlot)
            {
                ColorProgress colorProgress = ColorProgressList.Get(indexN);
                ZenCheckRowComplete(colorProgress, levelChangeset.CellCoord, moveResult, fxProcess, indexN.IsEqual<Index1<LevelColorSlot>, Index1<LevelColorSlot>>(SelectedColorIndex), false);
                ZenCheckColumnComplete(colorProgress, levelChangeset.CellCoord, moveResult, fxProcess, indexN.IsEqual<Index1<LevelColorSlot>, Index1<LevelColorSlot>>(SelectedColorIndex), false);
                ZenCheckComplete2(colorProgress, moveResult, fxProcess);
            }
            CheckGameComplete(moveResult);
        }

        /// <summary>
        /// Re-checks the row and column through the changed cell. Only the changeset's colour is
        /// checked, unless the changeset opens the cell (SetColor), which checks every colour. The
        /// game-end check follows.
        /// </summary>
        private void CheckCompleteCell(LevelChangeset levelChangeset, MoveResult moveResult, FxProcess fxProcess)
        {
            foreach (Index1<LevelColorSlot> indexN in SetInfoHelper.LevelColorSlot)
            {
                if (levelChangeset.ClickMode == ClickMode.SetColor || indexN == levelChangeset.ColorIndex)
                {
                    ColorProgress colorProgress = ColorProgressList.Get(indexN);
                    CheckRowComplete(colorProgress, levelChangeset.CellCoord, moveResult, fxProcess, indexN.IsEqual<Index1<LevelColorSlot>, Index1<LevelColorSlot>>(SelectedColorIndex), false);
                    CheckColumnComplete(colorProgress, levelChangeset.CellCoord, moveResult, fxProcess, indexN.IsEqual<Index1<LevelColorSlot>, Index1<LevelColorSlot>>(SelectedColorIndex), false);
                    CheckComplete2(indexN, moveResult, fxProcess);
                }
            }
            CheckGameComplete(moveResult);
        }

        private void ZenCheckComplete2(ColorProgress colorProgress, MoveResult moveResult, FxProcess fxProcess)
        {
            // In Zen a colour completes when the painted grid agrees with the solution for that
            // colour on every cell, whatever the line results say.
            if (!colorProgress.Completed && LevelData.LevelGrid.All((Index2<LevelGrid> cellCoord) => ZenColorProgressCompleted(cellCoord, colorProgress.ColorIndex)))
            {
                ColorProgressComplete(colorProgress, moveResult);
            }
        }

        private static Index1<LevelColorSlot> GetFilteredColor(Index1<LevelColorSlot> color, Index1<LevelColorSlot> colorFilter)
        {
            // Keeps color only if it is the colour under test and maps any other colour to empty,
            // so other colours compare as equal blanks.
            if (color == colorFilter)
            {
                return color;
            }
            return LevelColorSlot.EmptyColor();
        }

        private bool ZenColorProgressCompleted(Index2<LevelGrid> cellCoord, Index1<LevelColorSlot> currentColor)
        {
            // Reads the solution from LevelData.CellColor, not from the filter; unpainted cells
            // count as empty. Example when testing A: solution A painted B gives A against empty,
            // a mismatch; solution C painted B gives empty against empty, a match.
            Index1<LevelColorSlot> color = LevelData.CellColor.Get(cellCoord);
            Index1<LevelColorSlot> zenColor = ZenCellOpened.Get(cellCoord) ? ZenColor.Get(cellCoord) : LevelColorSlot.EmptyColor();
            return GetFilteredColor(color, currentColor) == GetFilteredColor(zenColor, currentColor);
        }

        private void CheckComplete2(Index1<LevelColorSlot> colorIndex, MoveResult moveResult, FxProcess fxProcess)
        {
            ColorProgress colorProgress = ColorProgressList.Get(colorIndex);
            // Colour completion is checked first, then figures, which only Easy and Normal track.
            CheckColorProgressComplete(colorProgress, moveResult);
            if (GameplayMode == GameplayMode.Easy || GameplayMode == GameplayMode.Normal)
            {
                CheckFigureProgressComplete(colorProgress, moveResult, fxProcess);
            }
        }

        private void CheckGameComplete(MoveResult moveResult)
        {
            // Called after every cell check, so it must cope with repeated calls: the star counter
            // effect is added only when the rating changed, and the end-of-level branches run only
            // while State is Gameplay and then leave it.
            int oldGemCount = GemCount;
            GemCount = GetStarCount();
            if ((GemCount != oldGemCount))
            {
                MosaicSetStarCountFxProcess mosaicSetStarCountFxProcess = moveResult.Add<MosaicSetStarCountFxProcess>(new MosaicSetStarCountFxProcess(GemCount));
                mosaicSetStarCountFxProcess.StartAfter(moveResult.TraverseFxProcess());
            }
            if ((State == StateType.Gameplay))
            {
                if ((!Completed))
                {
                    if (ColorProgressList.All((ColorProgress progress) => progress.Completed))
                    {
                        Completed = true;
                    }
                }
                // Lose is tested before win, so a move that completes the picture while taking the
                // last life still loses.
                if (CompletedLose())
                {
                    State = StateType.Lose;
                    MosaicSetStateFxProcess mosaicSetStateFxProcess = moveResult.Add<MosaicSetStateFxProcess>(new MosaicSetStateFxProcess(StateType.Lose));
                    mosaicSetStateFxProcess.StartAfter(moveResult.TraverseFxProcess());
                    GameLoseFxProcess gameLoseFxProcess = moveResult.Add<GameLoseFxProcess>(new GameLoseFxProcess());
                    gameLoseFxProcess.StartAfter(mosaicSetStateFxProcess);
                }
                else
                {
                    if (CompletedWin())
                    {
                        // The bonus episode's state is read before and after CompleteLevel, so the
                        // result screens can announce it when this win unlocked it.
                        EpisodeStateType bonusEnisodeStateBeforeCompletedLevel = StateMachinePm.GetEpisodeStateLogic(GameplayHelper.BonusEpisodeIndex);
                        CompleteLevel(GemCount);
                        EpisodeStateType bonusEnisodeStateAfterCompletedLevel = StateMachinePm.GetEpisodeStateLogic(GameplayHelper.BonusEpisodeIndex);
                        bool locNeedBonusMessage = (((bonusEnisodeStateBeforeCompletedLevel == EpisodeStateType.EpisodeLocked) && (bonusEnisodeStateAfterCompletedLevel == EpisodeStateType.EpisodeUnlocked)));
                        State = StateType.Win;
                        // Win chain: Win state after all earlier effects; then victory music and
                        // the first result screen together; a 2 s wait; the second result screen;
                        // then the win panel with the stars, the time elapsed since StartTime and
                        // the mistake count. Fireworks start right after the wait.
                        MosaicSetStateFxProcess mosaicSetStateFxProcess = moveResult.Add<MosaicSetStateFxProcess>(new MosaicSetStateFxProcess(StateType.Win));
                        mosaicSetStateFxProcess.StartAfter(moveResult.TraverseFxProcess());
                        PlayMusicFxProcess playMusicFxProcess = moveResult.Add<PlayMusicFxProcess>(new PlayMusicFxProcess(MusicType.Victory));
                        playMusicFxProcess.StartAfter(mosaicSetStateFxProcess);
                        ShowGridResultFxProcess showGridResultFxProcess1 = moveResult.Add<ShowGridResultFxProcess>(new ShowGridResultFxProcess(1, locNeedBonusMessage));
                        showGridResultFxProcess1.StartAfter(mosaicSetStateFxProcess);
                        TimeoutFxProcess showBonusProcess = moveResult.Add<TimeoutFxProcess>(new TimeoutFxProcess(2.0f, FxProcess.GroupType.WaitAfterShowGridResultFxProcess1));
                        showBonusProcess.StartAfter(showGridResultFxProcess1);
                        ShowGridResultFxProcess ShowGridResultFxProcess = moveResult.Add<ShowGridResultFxProcess>(new ShowGridResultFxProcess(2, locNeedBonusMessage));
                        ShowGridResultFxProcess.StartAfter(showBonusProcess);
                        GameWinFxProcess gameWinFxProcess = moveResult.Add<GameWinFxProcess>(new GameWinFxProcess(GemCount, DateTime.Now - StartTime, Mistake));
                        gameWinFxProcess.StartAfter(ShowGridResultFxProcess);
                        FireworksFxProcess fireworksFxProcess = moveResult.Add<FireworksFxProcess>(new FireworksFxProcess());
                        fireworksFxProcess.StartAfter(showBonusProcess);
                    }
                }
            }
        }
        
        private void CheckFigureProgressComplete(ColorProgress colorProgress, MoveResult moveResult, FxProcess fxProcess)
        {
            // A figure completes once all its cells are opened. Its circuit edges list the empty
            // cells around it, and each of those that is on the grid, unopened and not yet dotted
            // gets this colour's dot.
            foreach (FigureProgress figureProgress in colorProgress.FigureProgressList)
            {
                if ((!figureProgress.Completed))
                {
                    bool locAllIteratedCellsOpened = figureProgress.CellCoordList.All((cellCoord => CellOpened[cellCoord]));
                    if (locAllIteratedCellsOpened)
                    {
                        figureProgress.Completed = true;
                        FigureCompleteFxProcess figureCompleteFxProcess = moveResult.Add<FigureCompleteFxProcess>(new FigureCompleteFxProcess(figureProgress, true));
                        figureCompleteFxProcess.StartAfter(fxProcess);
                        // The HashSet makes a cell shared by several edges get handled once.
                        HashSet<Index2<LevelGrid>> set = new HashSet<Index2<LevelGrid>>();
                        foreach (FigureCircuit circ in figureProgress.FigureCircuitList)
                        {
                            foreach (FigureEdge edge in circ.FigureEdgeList)
                            {
                                set.Add(edge.EmptyCellCoord);
                            }
                        }
                        foreach (Index2<LevelGrid> locCellCoord in set)
                        {
                            if (LevelData.LevelGrid.InRange(locCellCoord))
                            {
                                if (!colorProgress.CellDot[locCellCoord])
                                {
                                    if (!CellOpened[locCellCoord])
                                    {
                                        colorProgress.CellDot.Set(locCellCoord, true);
                                        RefreshCellFxProcess refreshMosaicFxprocess = moveResult.Add<RefreshCellFxProcess>(new RefreshCellFxProcess(locCellCoord, true, true, FxProcess.GroupType.CompleteGroup));
                                        refreshMosaicFxprocess.StartAfter(fxProcess);
                                    }
                                }
                            }
                        }
                    }
                }
            } 
        }

        private void CheckColorProgressComplete(ColorProgress colorProgress, MoveResult moveResult)
        {
            // A colour is complete when all its rows, and then all its columns, are complete; the
            // column scan is skipped when any row is still open.
            if ((!colorProgress.Completed))
            {
                bool locAllRowsComplete = colorProgress.RowProgressList.All((lineProgress => lineProgress.Completed));
                if (locAllRowsComplete)
                {
                    bool locAllerAllColumnsComplete = colorProgress.ColumnProgressList.All((lineProgress => lineProgress.Completed));
                    if (locAllerAllColumnsComplete)
                    {
                        ColorProgressComplete(colorProgress, moveResult);
                    }
                }
            }
        }
        
        private void ColorProgressComplete(ColorProgress colorProgress, MoveResult moveResult)
        {
            colorProgress.Completed = true;
            // For a colour other than the selected one, only the completion effect is added, after
            // the intro group and every cell opening so far.
            if ((colorProgress.ColorIndex != SelectedColorIndex))
            {
                ColorCompleteFxProcess colorCompleteFxProcess = moveResult.Add<ColorCompleteFxProcess>(new ColorCompleteFxProcess(colorProgress.ColorIndex, FxProcess.GroupType.CompleteColor));
                colorCompleteFxProcess.StartAfter(moveResult.TraverseFxProcess(FxProcess.GroupType.AfterStartMosaicFxProcess));
                colorCompleteFxProcess.StartAfter(moveResult.TraverseFxProcess(FxProcess.GroupType.CellOpen));
            }
            else
            {
                ColorCompleteFxProcess colorCompleteFxProcess = moveResult.Add<ColorCompleteFxProcess>(new ColorCompleteFxProcess(colorProgress.ColorIndex, FxProcess.GroupType.CompleteColor));
                colorCompleteFxProcess.StartAfter(moveResult.TraverseFxProcess(FxProcess.GroupType.CellOpen));
                // For the selected colour, every cell still undecided for it is dotted one at a
                // time, 0.05 s apart, after the completion effect. In Zen "undecided" means
                // neither Zen-dotted nor painted; in other modes it means of another logic colour,
                // undotted and unopened. In both cases the dot is written to CellDot.
                int iterationCount = 0;
                List<FxProcess> allTimeoutFxProcess = new List<FxProcess>();
                foreach (Index2<LevelGrid> indexCellN in LevelData.LevelGrid)
                {
                    bool condition = (GameplayMode == GameplayMode.Zen)
                        ? (!colorProgress.ZenCellDot.Get(indexCellN) && !ZenCellOpened.Get(indexCellN))
                        : (LevelDataFilter.GetColorLogic(indexCellN).NotEqual<Index1<LevelColorSlot>, Index1<LevelColorSlot>>(colorProgress.ColorIndex) && !colorProgress.CellDot.Get(indexCellN) && !CellOpened.Get(indexCellN));
                    if (condition)
                    {
                        colorProgress.CellDot.Set(indexCellN, true);
                        TimeoutFxProcess timeoutProcess = moveResult.Add<TimeoutFxProcess>(new TimeoutFxProcess(iterationCount * MoveTimeout, FxProcess.GroupType.CellOpenTimeout));
                        RefreshCellFxProcess refreshCellFxProcess = moveResult.Add<RefreshCellFxProcess>(new RefreshCellFxProcess(indexCellN, true, true, FxProcess.GroupType.CompleteColor));
                        timeoutProcess.StartAfter(colorCompleteFxProcess);
                        refreshCellFxProcess.StartAfter(timeoutProcess);
                        allTimeoutFxProcess.Add(refreshCellFxProcess);
                        iterationCount++;
                    }
                }
                // The selection then moves to the first unfinished colour, 0.5 s after the last
                // dot. SelectedColorIndex changes now, so later checks in the same move already
                // use the new colour. When every colour is done, the selection stays.
                ColorProgress unitedLevelColor = ColorProgressList.FirstOrDefault((ColorProgress cp) => !cp.Completed);
                if ((unitedLevelColor != null))
                {
                    TimeoutFxProcess timeoutSwitchToSelectedColorFxProcess = moveResult.Add<TimeoutFxProcess>(new TimeoutFxProcess(0.5f, FxProcess.GroupType.SwitchColor));
                    Index1<LevelColorSlot> switchColorIndex = unitedLevelColor.ColorIndex;
                    SwitchColorFxProcess switchColorFxProcess = moveResult.Add<SwitchColorFxProcess>(new SwitchColorFxProcess(switchColorIndex, false, ((GameplayMode == GameplayMode.Zen) || (GameplayMode == GameplayMode.Expert)), FxProcess.GroupType.SwitchColor));
                    timeoutSwitchToSelectedColorFxProcess.StartAfter(allTimeoutFxProcess);
                    timeoutSwitchToSelectedColorFxProcess.StartAfter(colorCompleteFxProcess);
                    switchColorFxProcess.StartAfter(timeoutSwitchToSelectedColorFxProcess);
                    SelectedColorIndex = switchColorIndex;
                }
            }
        }
        
        private void CheckColorProgressCompleteIfEmpty(ColorProgress colorProgress)
        {
            // Same test as CheckColorProgressComplete, but with no effects and no colour switch;
            // used during setup.
            if ((!colorProgress.Completed))
            {
                bool allRowsComplete = colorProgress.RowProgressList.All((lineProgress => lineProgress.Completed));
                if (allRowsComplete)
                {
                    bool allColumnsComplete = colorProgress.ColumnProgressList.All((lineProgress => lineProgress.Completed));
                    if (allColumnsComplete)
                    {
                        colorProgress.Completed = true;
                    }
                }
            }
        }
        
        private void ZenCheckRowComplete(ColorProgress colorProgress, Index2<LevelGrid> cellCoord, MoveResult moveResult, FxProcess fxProcess, bool enableFxProcess, bool init)
        {
            // Projector1 gives the row of the cell; the column variant below uses Projector2.
            Index1<LevelRow> row = LevelData.LevelGrid.Projector1.GetProj(cellCoord);
            var lineProgress = colorProgress.RowProgressList.Get(row);
            ZenCheckLineComplete(lineProgress, new RowCellInfo(row, colorProgress.ColorIndex, this), moveResult, fxProcess, enableFxProcess, init);
        }

        private void ZenCheckColumnComplete(ColorProgress colorProgress, Index2<LevelGrid> cellCoord, MoveResult moveResult, FxProcess fxProcess, bool enableFxProcess, bool init)
        {
            Index1<LevelColumn> column = LevelData.LevelGrid.Projector2.GetProj(cellCoord);
            var lineProgress = colorProgress.ColumnProgressList.Get(column);
            ZenCheckLineComplete(lineProgress, new ColumnCellInfo(column, colorProgress.ColorIndex, this), moveResult, fxProcess, enableFxProcess, init);
        }

        private void ZenCheckLineComplete<T>(LineProgress<T> lineProgress, LineCellInfo lineCellInfo, MoveResult moveResult, FxProcess fxProcess, bool enableFxProcess, bool init)
        {
            // The line's Zen result is stored, and announced only when it changes, only for the
            // selected colour and only with effects enabled. A repaint that leaves the outcome
            // unchanged adds no effect.
            var result = CheckAllGroupProgressCompleteZen(lineProgress, moveResult, lineCellInfo, fxProcess);
            if (lineProgress.ZenResult != result)
            {
                lineProgress.ZenResult = result;
                if (SelectedColorIndex == lineProgress.ColorIndex && enableFxProcess)
                {
                    var fx = moveResult.Add<ZenLineCompleteFxProcess>(new ZenLineCompleteFxProcess(lineProgress.LineType, lineProgress.Index.Value, result));
                    fx.StartAfter(fxProcess);
                }
            }
        }

        private void CheckRowComplete(ColorProgress colorProgress, Index2<LevelGrid> cellCoord, MoveResult moveResult, FxProcess fxProcess, bool enableFxProcess, bool init)
        {
            Index1<LevelRow> row = LevelData.LevelGrid.Projector1.GetProj(cellCoord);
            LineProgress<LevelRow> lineProgress = colorProgress.RowProgressList.Get(row);
            // The cell's column position is the centre from which auto-dots spread along the row.
            CheckLineComplete(cellCoord.Column, lineProgress, new RowCellInfo(row, colorProgress.ColorIndex, this), moveResult, fxProcess, enableFxProcess, init);
        }
        
        private void CheckColumnComplete(ColorProgress colorProgress, Index2<LevelGrid> cellCoord, MoveResult moveResult, FxProcess fxProcess, bool enableFxProcess, bool init)
        {
            Index1<LevelColumn> column = LevelData.LevelGrid.Projector2.GetProj(cellCoord);
            LineProgress<LevelColumn> lineProgress = colorProgress.ColumnProgressList.Get(column);
            // The cell's row position is the centre from which auto-dots spread down the column.
            CheckLineComplete(cellCoord.Row, lineProgress, new ColumnCellInfo(column, colorProgress.ColorIndex, this), moveResult, fxProcess, enableFxProcess, init);
        }
        
        private void CheckLineComplete<T>(int centerPosition, LineProgress<T> lineProgress, LineCellInfo lineCellInfo, MoveResult moveResult, FxProcess fxProcess, bool enableFxProcess, bool init)
        {
            // First marks groups complete (all at once in Expert). Then, the first time every
            // group is done, it dots each remaining cell of the line in this colour, spreading out
            // from the changed cell with a delay of MoveTimeout per step. Example: length 5,
            // centre 2: cells 2, 3 and 4 at 0, 0.05 and 0.1 s, then cells 1 and 0 at 0.05 and 0.1
            // s.
            if (GameplayMode == GameplayMode.Expert)
            {
                CheckAllGroupProgressCompleteExpert(lineProgress, moveResult, lineCellInfo, fxProcess);
            }
            else
            {
                CheckAllGroupProgressCompleteNotExpert(lineProgress, moveResult, lineCellInfo, fxProcess);
            }
            if ((!lineProgress.Completed) && lineProgress.GroupProgressList.All((GroupProgress groupProgress) => groupProgress.Completed))
            {
                lineProgress.Completed = true;
                int lineLength = lineProgress.Length;
                foreach (ObjectIndexPair<int> pair in TraverseFromCenter(centerPosition, lineLength))
                {
                    int i = pair.Index;
                    int cellIndex = pair.Object;
                    if ((!lineCellInfo.CellOpened(cellIndex) && !lineCellInfo.CellDot(cellIndex)))
                    {
                        LevelChangeset cellChangeset = lineCellInfo.GetSetDotChangeset(cellIndex);
                        cellChangeset.Apply(this);
                        if (enableFxProcess)
                        {
                            TimeoutFxProcess timeoutFxProcess = moveResult.Add<TimeoutFxProcess>(new TimeoutFxProcess(MoveTimeout * i, FxProcess.GroupType.CellOpenTimeout));
                            RefreshCellFxProcess refreshCellFxProcess = moveResult.Add<RefreshCellFxProcess>(new RefreshCellFxProcess(cellChangeset.CellCoord, true, (!init), FxProcess.GroupType.CellOpen));
                            timeoutFxProcess.StartAfter(fxProcess);
                            refreshCellFxProcess.StartAfter(timeoutFxProcess);
                        }
                        // In Expert each auto-dot reruns the full cell check, which can complete
                        // crossing lines and set off further dots; during init this is skipped.
                        if (GameplayMode == GameplayMode.Expert && !init)
                        {
                            CheckCompleteCell(cellChangeset, moveResult, fxProcess);
                        }
                    }
                }
            }
        }
        
        private void CheckRowCompleteIfEmpty(ColorProgress colorProgress, Index1<LevelRow> rowIndex, MoveResult moveResult, FxProcess fxProcess, bool enableFxProcess)
        {
            LineProgress<LevelRow> lineProgress = colorProgress.RowProgressList[rowIndex];
            CheckLineCompleteIfEmpty(lineProgress, new RowCellInfo(rowIndex, colorProgress.ColorIndex, this), moveResult, fxProcess, enableFxProcess);
        }
        
        private void CheckColumnCompleteIfEmpty(ColorProgress colorProgress, Index1<LevelColumn> columnIndex, MoveResult moveResult, FxProcess fxProcess, bool enableFxProcess)
        {
            LineProgress<LevelColumn> lineProgress = colorProgress.ColumnProgressList[columnIndex];
            CheckLineCompleteIfEmpty(lineProgress, new ColumnCellInfo(columnIndex, colorProgress.ColorIndex, this), moveResult, fxProcess, enableFxProcess);
        }
        
        private void CheckLineCompleteIfEmpty<T>(LineProgress<T> lineProgress, LineCellInfo lineCellInfo, MoveResult moveResult, FxProcess fxProcess, bool enableFxProcess)
        {
            // Handles lines with no group of this colour during setup. They are complete from the
            // start with Zen result Completed, and every cell is dotted and marked Zen-fixed, so
            // Zen moves cannot change it. Dots spread from position 0.
            if ((!lineProgress.Completed) && !lineProgress.GroupProgressList.Any())
            {
                lineProgress.Completed = true;
                lineProgress.ZenResult = ZenResult.Completed;
                int lineLength = lineProgress.Length;
                foreach (ObjectIndexPair<int> pair in TraverseFromCenter(0, lineLength))
                {
                    int i = pair.Index;
                    int cellIndex = pair.Object;
                    if ((!lineCellInfo.CellOpened(cellIndex) && !lineCellInfo.CellDot(cellIndex)))
                    {
                        LevelChangeset cellChangeset = lineCellInfo.GetSetDotChangeset(cellIndex);
                        cellChangeset.Apply(this);
                        cellChangeset.SetZenFixed(this);
                        if (enableFxProcess)
                        {
                            TimeoutFxProcess timeoutFxProcess = moveResult.Add<TimeoutFxProcess>(new TimeoutFxProcess(MoveTimeout * i, FxProcess.GroupType.CellOpenTimeout));
                            RefreshCellFxProcess refreshCellFxProcess = moveResult.Add<RefreshCellFxProcess>(new RefreshCellFxProcess(cellChangeset.CellCoord, true, false, FxProcess.GroupType.CellOpen));
                            timeoutFxProcess.StartAfter(fxProcess);
                            refreshCellFxProcess.StartAfter(timeoutFxProcess);
                        }
                    }
                }
            }
        }

        private void CheckAllGroupProgressCompleteExpert<T>(LineProgress<T> lineProgress, MoveResult moveResult, LineCellInfo lineCellInfo, FxProcess fxProcess)
        {
            // In Expert no group is marked until every group in the line has all its cells opened,
            // so the player gets no per-group confirmation before the whole line is solved.
            if (lineProgress.GroupProgressList.All((GroupProgress group) => GroupNeedCompleteNotExpert(group, lineCellInfo))) 
            {
                CheckAllGroupProgressCompleteNotExpert(lineProgress, moveResult, lineCellInfo, fxProcess);
            }
        }

        private ZenResult CheckAllGroupProgressCompleteZen<T>(LineProgress<T> lineProgress, MoveResult moveResult, LineCellInfo lineCellInfo, FxProcess fxProcess)
        {
            // Scans the painted line plus one extra position, which acts as an end marker so a run
            // touching the last cell is closed. Runs of the line's colour are matched in order to
            // the expected groups. The result is Error if the number of runs differs from the
            // number of groups, Completed if every run has its group's length, Error if any run is
            // too long, and None otherwise. Example for groups [3, 1]: runs [3, 1] give Completed,
            // [2, 1] give None, [4, 1] give Error, [3] gives Error.
            var iGroup = -1;
            var maybeLast = Maybe<int>.Nothing();
            var lastPosition = 0;
            var completed = true;
            var moreThan = false;

            foreach (var i in (lineCellInfo.GetLength() + 1).Traverse())
            {
                if (maybeLast.IsNothing)
                {
                    if (lineCellInfo.IsZenCellColor(i) && lineCellInfo.ZenCellColor(i) == lineProgress.ColorIndex)
                    {
                        iGroup++;
                        maybeLast = new Maybe<int>(iGroup);
                        lastPosition = i;
                    }
                }
                else
                {
                    if (!(lineCellInfo.IsZenCellColor(i) && lineCellInfo.ZenCellColor(i) == lineProgress.ColorIndex))
                    {
                        var size = i - lastPosition;
                        if (maybeLast.Value < lineProgress.GroupProgressList.Count)
                        {
                            var group = lineProgress.GroupProgressList[maybeLast.Value];
                            if (size != group.Count)
                            {
                                completed = false;
                            }
                            if (size > group.Count)
                            {
                                moreThan = true;
                            }
                        }
                        else
                        {
                            completed = false;
                        }
                        maybeLast = Maybe<int>.Nothing();
                    }
                }
            }
            // A run still open after the extra position would mean that position was reported as
            // painted in this colour; that case throws.
            if (maybeLast.IsJust)
            {
                throw new ImpossibleHappenException();
            }
            if (iGroup != lineProgress.GroupProgressList.Count - 1)
            {
                return ZenResult.Error;
            }
            if (completed)
            {
                return ZenResult.Completed;
            }
            if (moreThan)
            {
                return ZenResult.Error;
            }
            return ZenResult.None;
        }

        private void CheckAllGroupProgressCompleteNotExpert<T>(LineProgress<T> lineProgress, MoveResult moveResult, LineCellInfo lineCellInfo, FxProcess fxProcess)
        {
            foreach (GroupProgress groupProgress in lineProgress.GroupProgressList)
            {
                CheckGroupProgressComplete(groupProgress, moveResult, lineCellInfo, fxProcess);
            }
        }
        
        private void CheckGroupProgressComplete(GroupProgress groupProgress, MoveResult moveResult, LineCellInfo lineCellInfo, FxProcess fxProcess)
        {
            // Marks a group once; later calls for a group already complete do nothing.
            if ((!groupProgress.Completed) && GroupNeedCompleteNotExpert(groupProgress, lineCellInfo))
            {
                groupProgress.Completed = true;
                GroupCompleteFxProcess groupCompleteFxProcess = moveResult.Add<GroupCompleteFxProcess>(new GroupCompleteFxProcess(groupProgress, true));
                groupCompleteFxProcess.StartAfter(fxProcess);
            }
        }

        private bool GroupNeedCompleteNotExpert(GroupProgress groupProgress, LineCellInfo lineCellInfo)
        {
            // True when all Count cells from TruePosition onward are opened; dots do not count.
            // Example: Count 3 at TruePosition 2 checks positions 2, 3 and 4.
            return groupProgress.Count.Traverse().All((int i) => lineCellInfo.CellOpened(groupProgress.TruePosition + i));
        }

        private void RefreshCompletionAll(MoveResult moveResult, FxProcess fxProcess)
        {
            // Recomputes group and line flags for every colour from the cells opened now; the
            // reverse of the completion checks.
            foreach (Index1<LevelColorSlot> colorIndex in ColorProgressList.TraverseIndex())
            {
                var colorProgress = ColorProgressList.Get(colorIndex);
                foreach (Index1<LevelRow> rowIndex in LevelData.LevelGrid.LevelRow)
                {
                    RefreshCompletionRow(colorProgress, rowIndex, moveResult, fxProcess);
                }
                foreach (Index1<LevelColumn> columnIndex in LevelData.LevelGrid.LevelColumn)
                {
                    RefreshCompletionColumn(colorProgress, columnIndex, moveResult, fxProcess);
                }
            }
        }

        private void RefreshCompletionRow(ColorProgress colorProgress, Index1<LevelRow> row, MoveResult moveResult, FxProcess fxProcess)
        {
            LineProgress<LevelRow> lineProgress = colorProgress.RowProgressList.Get(row);
            RefreshCompletion<LevelRow>(lineProgress, new RowCellInfo(row, colorProgress.ColorIndex, this), moveResult, fxProcess);
        }

        private void RefreshCompletionColumn(ColorProgress colorProgress, Index1<LevelColumn> column, MoveResult moveResult, FxProcess fxProcess)
        {
            LineProgress<LevelColumn> lineProgress = colorProgress.ColumnProgressList.Get(column);
            RefreshCompletion<LevelColumn>(lineProgress, new ColumnCellInfo(column, colorProgress.ColorIndex, this), moveResult, fxProcess);
        }

        private void RefreshCompletion<T>(LineProgress<T> lineProgress, LineCellInfo lineCellInfo, MoveResult moveResult, FxProcess fxProcess)
        {
            // Groups whose cells are no longer all opened are unmarked, with an effect that has no
            // predecessor; no group is ever marked here. The line flag is then recomputed from its
            // groups.
            foreach (GroupProgress groupProgress in lineProgress.GroupProgressList)
            {
                bool bAllCellOpened = groupProgress.Count.Traverse().All((i) => lineCellInfo.CellOpened(groupProgress.TruePosition + i));
                if ((!bAllCellOpened) && groupProgress.Completed)
                {
                    groupProgress.Completed = false;
                    GroupCompleteFxProcess groupCompleteFxProcess = moveResult.Add<GroupCompleteFxProcess>(new GroupCompleteFxProcess(groupProgress, false));
                }
            }
            lineProgress.Completed = lineProgress.GroupProgressList.All((GroupProgress groupProgress) => groupProgress.Completed);
        }
        
        private static IEnumerable<ObjectIndexPair<int>> TraverseFromCenter(int center, int length)
        {
            // Yields pairs of (cell position, distance from centre): first the centre and every
            // cell after it, then the cells before it, nearest first. With center 0 it yields 0 to
            // length - 1, with the distance equal to the position.
            foreach (var i in Enumerable.Range(0, length - center))
            {
                yield return new ObjectIndexPair<int>(center + i, i);
            }
            foreach (var i in Enumerable.Range(1, center))
            {
                yield return new ObjectIndexPair<int>(center - i, i);
            }
        }

        private bool CompletedWin()
        {
            return Life >= 0 && Completed;
        }

        private bool CompletedLose()
        {
            return Life < 0;
        }
        
        private int GetStarCount()
        {
            // Rating: no mistakes give 3 and one mistake gives 2; two or more give 1 while Life is
            // still at least 0, and 0 otherwise. Example: Mistake 2 with Life 0 gives 1, and with
            // Life -1 gives 0.
            if (Mistake == 0)
            {
                return 3;
            }
            if (Mistake <= 1)
            {
                return 2;
            }
            if (Life >= 0)
            {
                return 1;
            }
            return 0;
        }
        
        public void CheatFillBonus()
        {
            // Fills every bonus charge. The new states are collected first and written afterwards,
            // so the dictionary is not changed while its Keys are being enumerated.
            Dictionary<BonusType, BonusState> bonusStateValue =  new Dictionary<BonusType, BonusState>();
            foreach (BonusType bonusType in BonusState.Keys)
            {
                BonusState clone = BonusState[bonusType].CloneFill();
                bonusStateValue[bonusType] = clone;
            }
            foreach (var pair in bonusStateValue)
            {
                BonusState[pair.Key] = pair.Value;
            }
        }
        
        private void RemoveMistake(MoveResult moveResult, FxProcess fxProcess)
        {
            // Clears every mistake mark in every colour. The dots set together with those marks
            // stay, and only the selected colour's cells are redrawn.
            foreach (ColorProgress cp in ColorProgressList)
            {
                foreach (Index2<LevelGrid> indexN in LevelData.LevelGrid)
                {
                    if (cp.CellMistake[indexN])
                    {
                        cp.CellMistake.Set(indexN, false);
                        if ((SelectedColorIndex == cp.ColorIndex))
                        {
                            RefreshCellFxProcess refreshCellFxProcess = moveResult.Add<RefreshCellFxProcess>(new RefreshCellFxProcess(indexN, true, false, FxProcess.GroupType.CellOpen));
                            refreshCellFxProcess.StartAfter(fxProcess);
                        }
                    }
                }
            }
        }
        
        public void OnUpdate(float elapse)
        {
            // Frame tick: forwards the elapsed time to each stored bonus state.
            foreach (BonusState bs in BonusState.Values)
            {
                bs.OnUpdate(elapse);
            }
        }
        
        public bool IsUnknown(Index2<LevelGrid> cellCoord, Index1<LevelColorSlot> colorIndex)
        {
            // True while the cell is neither opened nor dotted in the given colour.
            return !CellOpened[cellCoord] && !ColorProgressList[colorIndex].CellDot[cellCoord];
        }
        
        public void SetGameplayMode(GameplayMode gameplayMode)
        {
            // Only queues the mode; it takes effect at the next Clear, that is, the next Restart.
            GameplayModeAfterRestart = gameplayMode;
        }
        
        public MoveResult OpenSettingsPanel()
        {
            MoveResult moveResult = new MoveResult();
            // Only emits the state effect; the State field is not changed here.
            moveResult.Add<MosaicSetStateFxProcess>(new MosaicSetStateFxProcess(StateType.SettingsPanel));
            return moveResult;
        }
        
        public MoveResult CloseSettingsPanel()
        {
            MoveResult moveResult = new MoveResult();
            // Asks the view for Gameplay state, whatever State holds.
            moveResult.Add<MosaicSetStateFxProcess>(new MosaicSetStateFxProcess(StateType.Gameplay));
            return moveResult;
        }
        
        private void RefreshLevelDataFilter()
        {
            // Does nothing when the requested mode is already active, which keeps the generated
            // groups and figures across ordinary restarts. Otherwise it installs the monochrome
            // filter for Easy or the multicolour one for Normal, Expert and Zen, then rebuilds
            // every colour's groups and figures, since both depend on the colours the filter
            // reports. Unsellected falls into the default branch and throws.
            if ((GameplayMode != GameplayModeAfterRestart))
            {
                GameplayMode = GameplayModeAfterRestart;
                switch (GameplayMode)
                {
                    case GameplayMode.Easy:
                        {
                            LevelDataFilter = new MonochromeLevelDataFilter(LevelData);
                            break;
                        }
                    case GameplayMode.Normal:
                        {
                            LevelDataFilter = new MulticolorLevelDataFilter(LevelData);
                            break;
                        }
                    case GameplayMode.Expert:
                        {
                            LevelDataFilter = new MulticolorLevelDataFilter(LevelData);
                            break;
                        }
                    case GameplayMode.Zen:
                        {
                            LevelDataFilter = new MulticolorLevelDataFilter(LevelData);
                            break;
                        }
                    default:
                        {
                            throw new ImpossibleCaseException();
                        }
                }
                foreach (ColorProgress colorProgress in ColorProgressList)
                {
                    GenerateGroupColorProgress(colorProgress);
                    colorProgress.RefreshFigureProgressList(LevelDataFilter);
                }
            }
        }
        
        public bool IsMonochrome()
        {
            // Easy is the mode that gets the monochrome filter.
            return GameplayMode == GameplayMode.Easy;
        }

        /// <summary>
        /// Screen states sent to the view through MosaicSetStateFxProcess: Start until the intro
        /// ends, Gameplay while playing, and Win or Lose once the level is over. SettingsPanel is
        /// only sent as an effect, by OpenSettingsPanel.
        /// </summary>
        public enum StateType
        {
            Start,
            Gameplay,
            Win,
            Lose,
            SettingsPanel
            
        }
        
        public void Skip()
        {
            // Records the sublevel as complete with one gem, without touching State or any
            // progress.
            CompleteLevel(1);
        }

        private void CompleteLevel(int gemCount)
        {
            // For the last sublevel of the last episode, the ending dialog is flagged before the
            // sublevel is recorded.
            if (LevelNumber.Episode == SetInfoHelper.EpisodeSet.MaxIndex && LevelNumber.Sublevel == SetInfoHelper.SublevelSet.MaxIndex)
            {
                StateMachinePm.SetDialogEndNeedShow(LevelNumber.Episode);
            }
            StateMachinePm.CompleteSublevel(LevelNumber, gemCount);
        }
    }
}
