using System.Collections.Generic;
using System.Linq;
using CategoryTheoryLib;
using DataBaseLib;
using MosaicStateLib;
using StateMachineDataLib;
using UtilsLib;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Records what a finished mosaic hands to the profile, as the state machine would.
    /// </summary>
    public class RecordingProfile : IStateMachinePmComplete
    {
        public readonly List<KeyValuePair<LevelNumber, int>> Completed = new List<KeyValuePair<LevelNumber, int>>();

        public void CompleteSublevel(LevelNumber levelNumber, int gem)
        {
            Completed.Add(new KeyValuePair<LevelNumber, int>(levelNumber, gem));
        }

        public EpisodeStateType GetEpisodeStateLogic(Index1<EpisodeSet> levelIndex)
        {
            return EpisodeStateType.EpisodeUnlocked;
        }

        public void SetDialogEndNeedShow(Index1<EpisodeSet> episodeIndex)
        {
        }
    }

    /// <summary>
    /// The mosaic rules through LevelProgress on the shipped episode-1 levels. Level 1.1 (Heart,
    /// 5x5) has colour 0 everywhere but the centre cell (2,2), which is colour 1; (0,0) is empty.
    /// </summary>
    public class MosaicTests
    {
        static readonly Index1<LevelColorSlot> Color0 = new Index1<LevelColorSlot>(0);
        static readonly Index1<LevelColorSlot> Color1 = new Index1<LevelColorSlot>(1);
        static readonly Index2<LevelGrid> Empty = new Index2<LevelGrid>(0, 0);
        static readonly Index2<LevelGrid> Center = new Index2<LevelGrid>(2, 2);
        static readonly Index2<LevelGrid> Top = new Index2<LevelGrid>(0, 1);

        internal static LevelPair ShippedLevel(int sublevel)
        {
            LevelDataBase levels = ShippedGame.Levels(ShippedGame.Bundles(ShippedGame.Config()));
            return levels.Get(new LevelNumber(new Index1<EpisodeSet>(1), new Index1<SublevelSet>(sublevel)));
        }

        /// <summary>
        /// Starts the level as MosaicState and MosaicController do, without the random pickups,
        /// so lives only change through the moves made here.
        /// </summary>
        static LevelProgress Start(LevelPair levelPair, GameplayMode gameplayMode, IStateMachinePmComplete profile)
        {
            LevelProgress levelProgress = new LevelProgress(levelPair.LevelData, levelPair.LevelNumber, false, gameplayMode, profile, ShippedGame.DataBase());
            levelProgress.Init();
            NoPickups(levelProgress);
            return levelProgress;
        }

        static void NoPickups(LevelProgress levelProgress)
        {
            foreach (Index2<LevelGrid> cellCoord in levelProgress.CellBonusType.TraverseIndex())
            {
                levelProgress.CellBonusType.Set(cellCoord, BonusType.None);
            }
        }

        static IEnumerable<Index2<LevelGrid>> CellsOf(LevelData levelData, Index1<LevelColorSlot> color)
        {
            return levelData.LevelGrid.Where(cellCoord => levelData.CellColor[cellCoord] == color).ToList();
        }

        [Fact]
        public void ShippedLevelIsWonWithThreeGemsByRightMoves()
        {
            LevelPair levelPair = ShippedLevel(4);
            RecordingProfile profile = new RecordingProfile();
            LevelProgress levelProgress = Start(levelPair, GameplayMode.Normal, profile);
            Assert.Equal(LevelProgress.StateType.Gameplay, levelProgress.State);

            foreach (Index1<LevelColorSlot> color in SetInfoHelper.LevelColorSlot.Where(c => !levelProgress.ColorProgressList[c].Completed).ToList())
            {
                levelProgress.SwitchColor(color);
                MoveResult moveResult = levelProgress.MakeMove(CellsOf(levelPair.LevelData, color), ClickAction.SetColor);
                Assert.Equal(0, moveResult.MistakeCount);
                Assert.True(levelProgress.ColorProgressList[color].Completed);
            }

            Assert.Equal(LevelProgress.StateType.Win, levelProgress.State);
            Assert.Equal(3, levelProgress.GemCount);
            KeyValuePair<LevelNumber, int> completed = Assert.Single(profile.Completed);
            Assert.True(completed.Key.IsEqual(levelPair.LevelNumber));
            Assert.Equal(3, completed.Value);

            // A restart after the win plays the level afresh: the next right move does not win it.
            levelProgress.Restart();
            NoPickups(levelProgress);
            Index1<LevelColorSlot> open = SetInfoHelper.LevelColorSlot.First(c => !levelProgress.ColorProgressList[c].Completed);
            levelProgress.SwitchColor(open);
            levelProgress.MakeMove(CellsOf(levelPair.LevelData, open).Take(1), ClickAction.SetColor);
            Assert.Equal(LevelProgress.StateType.Gameplay, levelProgress.State);
        }

        [Fact]
        public void MovesOpenCellsAndMistakesCostLivesAndGems()
        {
            RecordingProfile profile = new RecordingProfile();
            LevelProgress levelProgress = Start(ShippedLevel(1), GameplayMode.Normal, profile);
            ColorProgress color0 = levelProgress.ColorProgressList[Color0];

            // The right colour opens the cell; a dot on a cell of another colour, or an empty
            // one, is no mistake.
            Assert.Equal(0, levelProgress.MakeMove(new[] { Top }, ClickAction.SetColor).MistakeCount);
            Assert.True(levelProgress.CellOpened[Top]);
            Assert.Equal(0, levelProgress.MakeMove(new[] { Empty }, ClickAction.SetDot).MistakeCount);
            Assert.True(color0.CellDot[Empty]);
            Assert.Equal(3, levelProgress.GemCount);

            // The wrong colour is a mistake: a life is lost and the cell is dotted, not opened.
            Assert.Equal(1, levelProgress.MakeMove(new[] { Center }, ClickAction.SetColor).MistakeCount);
            Assert.False(levelProgress.CellOpened[Center]);
            Assert.True(color0.CellMistake[Center]);
            Assert.True(color0.CellDot[Center]);
            Assert.Equal(1, levelProgress.Life);
            Assert.Equal(2, levelProgress.GemCount);

            // A dot on a cell of that colour is a mistake too, and opens the cell.
            Index2<LevelGrid> below = new Index2<LevelGrid>(1, 2);
            Assert.Equal(1, levelProgress.MakeMove(new[] { below }, ClickAction.SetDot).MistakeCount);
            Assert.True(levelProgress.CellOpened[below]);
            Assert.Equal(0, levelProgress.Life);
            Assert.Equal(1, levelProgress.GemCount);
            Assert.Equal(LevelProgress.StateType.Gameplay, levelProgress.State);

            // The third mistake takes life below zero: the level is lost and the rest of the drag
            // is ignored.
            Index2<LevelGrid> rightCell = new Index2<LevelGrid>(0, 3);
            Assert.Equal(1, levelProgress.MakeMove(new[] { new Index2<LevelGrid>(0, 4), rightCell }, ClickAction.SetColor).MistakeCount);
            Assert.Equal(-1, levelProgress.Life);
            Assert.False(levelProgress.CellOpened[rightCell]);
            Assert.Equal(LevelProgress.StateType.Lose, levelProgress.State);
            Assert.Empty(profile.Completed);
        }

        [Fact]
        public void ACompletedColourDotsTheRestAndMovesTheSelection()
        {
            RecordingProfile profile = new RecordingProfile();
            LevelProgress levelProgress = Start(ShippedLevel(1), GameplayMode.Normal, profile);
            // Colours 2 to 5 are not used by the level, so they are complete from the start.
            Assert.True(levelProgress.ColorProgressList[new Index1<LevelColorSlot>(2)].Completed);

            levelProgress.SwitchColor(Color1);
            levelProgress.MakeMove(new[] { Center }, ClickAction.SetColor);
            Assert.True(levelProgress.ColorProgressList[Color1].Completed);
            Assert.True(levelProgress.ColorProgressList[Color1].CellDot[Top]);
            Assert.Equal(Color0, levelProgress.SelectedColorIndex);
            Assert.False(levelProgress.Completed);

            // The last colour wins the level, with the gems the mistakes left.
            levelProgress.MakeMove(new[] { Empty }, ClickAction.SetColor);
            levelProgress.MakeMove(CellsOf(levelProgress.LevelData, Color0), ClickAction.SetColor);
            Assert.Equal(LevelProgress.StateType.Win, levelProgress.State);
            Assert.Equal(2, Assert.Single(profile.Completed).Value);
        }

        [Fact]
        public void RestartStartsAfreshInThePendingMode()
        {
            LevelProgress levelProgress = Start(ShippedLevel(1), GameplayMode.Normal, new RecordingProfile());
            levelProgress.MakeMove(new[] { Top, Empty }, ClickAction.SetColor);
            levelProgress.SetGameplayMode(GameplayMode.Easy);
            Assert.Equal(GameplayMode.Normal, levelProgress.GameplayMode);

            levelProgress.Restart();
            Assert.Equal(GameplayMode.Easy, levelProgress.GameplayMode);
            Assert.Equal(LevelProgress.StateType.Gameplay, levelProgress.State);
            Assert.Equal(2, levelProgress.Life);
            Assert.Equal(0, levelProgress.Mistake);
            Assert.Equal(3, levelProgress.GemCount);
            Assert.False(levelProgress.CellOpened[Top]);
            Assert.False(levelProgress.ColorProgressList[Color0].CellDot[Empty]);
            Assert.True(levelProgress.BonusState[BonusType.Eye].IsAvailable());
            Assert.False(levelProgress.BonusState[BonusType.Area].IsAvailable());

            // In the easy (monochrome) mode every colour counts as the first one.
            NoPickups(levelProgress);
            Assert.Equal(0, levelProgress.MakeMove(new[] { Center }, ClickAction.SetColor).MistakeCount);
            Assert.True(levelProgress.CellOpened[Center]);
        }

        [Fact]
        public void EyeAndAreaBonusesOpenCellsOnlyWhenThereIsSomethingToOpen()
        {
            LevelProgress levelProgress = Start(ShippedLevel(1), GameplayMode.Normal, new RecordingProfile());
            BonusState eye = levelProgress.BonusState[BonusType.Eye];
            Assert.True(eye.IsAvailable());

            // The charged eye opens one closed cell of the selected colour and is used up.
            levelProgress.SwitchColor(Color1);
            levelProgress.SelectedBonusType = BonusType.Eye;
            MoveResult moveResult = levelProgress.MakeMoveBonus(Center);
            Assert.False(moveResult.Unable);
            Assert.True(levelProgress.CellOpened[Center]);
            Assert.Equal(BonusType.None, levelProgress.SelectedBonusType);
            Assert.False(levelProgress.BonusState[BonusType.Eye].IsAvailable());

            // It charges again over the mode's fill time, and each picked-up eye adds a third.
            levelProgress.OnUpdate(GameplayHelper.GetTotalBonusFillTimeSecond(GameplayMode.Normal) / 2);
            Assert.False(levelProgress.BonusState[BonusType.Eye].IsAvailable());
            levelProgress.SwitchColor(Color0);
            levelProgress.CellBonusType.Set(Top, BonusType.Eye);
            levelProgress.MakeMove(new[] { Top }, ClickAction.SetColor);
            Assert.Equal(0.84f, levelProgress.BonusState[BonusType.Eye].Progress, 3);
            Assert.Equal(BonusType.None, levelProgress.CellBonusType[Top]);
            levelProgress.OnUpdate(GameplayHelper.GetTotalBonusFillTimeSecond(GameplayMode.Normal) / 2);
            Assert.True(levelProgress.BonusState[BonusType.Eye].IsAvailable());

            // With no closed cell of the colour left, the eye is unable and keeps its charge.
            levelProgress.SwitchColor(Color1);
            levelProgress.SelectedBonusType = BonusType.Eye;
            Assert.True(levelProgress.MakeMoveBonus(Center).Unable);
            Assert.True(levelProgress.BonusState[BonusType.Eye].IsAvailable());

            // The area opens or dots the cross around a cell with no mistake, then is used up.
            levelProgress.SwitchColor(Color0);
            levelProgress.CheatFillBonus();
            levelProgress.SelectedBonusType = BonusType.Area;
            moveResult = levelProgress.MakeMoveBonus(new Index2<LevelGrid>(0, 0));
            Assert.Equal(0, levelProgress.Mistake);
            Assert.True(levelProgress.ColorProgressList[Color0].CellDot[Empty]);
            Assert.True(levelProgress.CellOpened[new Index2<LevelGrid>(1, 0)]);
            Assert.False(levelProgress.BonusState[BonusType.Area].IsAvailable());
            // Around a cell whose cross is all known, it is unable and keeps its charge.
            levelProgress.CheatFillBonus();
            levelProgress.SelectedBonusType = BonusType.Area;
            Assert.True(levelProgress.MakeMoveBonus(new Index2<LevelGrid>(0, 0)).Unable);
            Assert.True(levelProgress.BonusState[BonusType.Area].IsAvailable());
        }

        [Fact]
        public void PickupsAreCollectedByRightMovesOnly()
        {
            LevelProgress levelProgress = Start(ShippedLevel(1), GameplayMode.Normal, new RecordingProfile());
            levelProgress.CellBonusType.Set(Top, BonusType.Life);
            levelProgress.CellBonusType.Set(new Index2<LevelGrid>(0, 3), BonusType.Star);
            levelProgress.MakeMove(new[] { Top, new Index2<LevelGrid>(0, 3) }, ClickAction.SetColor);
            Assert.Equal(3, levelProgress.Life);
            Assert.Equal(1, levelProgress.StarPicked);

            // A wrong move on a cell with a pickup picks nothing up.
            levelProgress.CellBonusType.Set(Center, BonusType.Life);
            levelProgress.MakeMove(new[] { Center }, ClickAction.SetColor);
            Assert.Equal(2, levelProgress.Life);
            Assert.Equal(BonusType.Life, levelProgress.CellBonusType[Center]);
        }

        [Fact]
        public void ZenColourCompletesWhenThePaintingMatchesThePicture()
        {
            RecordingProfile profile = new RecordingProfile();
            LevelProgress levelProgress = Start(ShippedLevel(1), GameplayMode.Zen, profile);
            levelProgress.SwitchColor(Color1);
            levelProgress.MakeMove(new[] { Center }, ClickAction.SetColor);
            Assert.True(levelProgress.ColorProgressList[Color1].Completed);
            Assert.Equal(Color0, levelProgress.SelectedColorIndex);

            // Painting a wrong cell is no mistake, but the colour stays open until it is undone.
            levelProgress.MakeMove(new[] { Empty }, ClickAction.SetColor);
            levelProgress.MakeMove(CellsOf(levelProgress.LevelData, Color0), ClickAction.SetColor);
            Assert.Equal(0, levelProgress.Mistake);
            Assert.False(levelProgress.ColorProgressList[Color0].Completed);
            Assert.False(levelProgress.CellOpened[Top]);

            levelProgress.MakeMove(new[] { Empty }, ClickAction.SetDot);
            Assert.True(levelProgress.ColorProgressList[Color0].Completed);
            Assert.Equal(LevelProgress.StateType.Win, levelProgress.State);
            Assert.Equal(3, Assert.Single(profile.Completed).Value);
        }

        [Fact]
        public void BotSolvesAShippedLevelAndDrivesTheColourHint()
        {
            LevelPair levelPair = ShippedLevel(9);
            foreach (GameplayMode gameplayMode in new[] { GameplayMode.Normal, GameplayMode.Expert })
            {
                LevelProgress levelProgress;
                LevelCheck levelCheck = BotController.CheckLevel(levelPair.LevelData, levelPair.LevelNumber, gameplayMode, out levelProgress, ShippedGame.DataBase());
                Assert.True(levelCheck.Completeness);
                Assert.True(levelCheck.GroupCheckResult);
                Assert.Equal(0, levelProgress.Mistake);
                Assert.Equal(LevelProgress.StateType.Win, levelProgress.State);
                Assert.Contains("Unknown cell count. Count = 0", levelCheck.Log);
            }

            // The colour hint uses the same solver: with no move left for colour 1, it points at
            // colour 0.
            LevelProgress hinted = Start(ShippedLevel(1), GameplayMode.Normal, new RecordingProfile());
            hinted.SwitchColor(Color1);
            hinted.MakeMove(new[] { Center }, ClickAction.SetColor);
            SetColorButtonFlashFxProcess flash = hinted.SwitchColor(Color1).TraverseFxProcess().OfType<SetColorButtonFlashFxProcess>().Single();
            Assert.Equal(Color0, flash.ColorSlotIndexMaybe.Value);
        }
    }
}
