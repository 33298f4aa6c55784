using System.Globalization;
using System.IO;
using System.Linq;
using CategoryTheoryLib;
using DataBaseLib;
using MosaicStateLib;
using StateMachineDataLib;
using UnityEngine;
using UtilsLib;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The level editor's jobs on the shipped level database, through the calls its pages make.
    /// </summary>
    public class EditorTests
    {
        static LevelNumber Number(int episode, int sublevel)
        {
            return new LevelNumber(new Index1<EpisodeSet>(episode), new Index1<SublevelSet>(sublevel));
        }

        static int CountOf(LevelDataBase levels, LevelNumber levelNumber)
        {
            return levels.LevelList.Count(n => n.IsEqual(levelNumber));
        }

        [Fact]
        public void LevelsAreCreatedRenamedMovedAndRemoved()
        {
            LevelDataBase levels = ShippedGame.Levels(ShippedGame.Bundles(ShippedGame.Config()));
            int count = levels.LevelList.Count;

            // Create: an empty 15x20 level, unsaved, at the end of the list (episode 15 is not shipped).
            LevelPair created = levels.Create(Number(15, 1));
            Assert.Equal(count + 1, levels.LevelList.Count);
            Assert.Same(created.LevelNumber, levels.LevelList.Last());
            Assert.Equal("level_15_1", created.LevelName);
            Assert.Equal(15, created.LevelData.LevelGrid.RowCount);
            Assert.Equal(20, created.LevelData.LevelGrid.ColumnCount);
            Assert.True(created.LevelData.ExistChanges);
            Assert.Same(created, levels.Get(Number(15, 1)));

            // Rename: the name gives the new number, and the level keeps its place.
            levels.Rename(created.LevelNumber, "level_15_2");
            Assert.False(levels.Exist(Number(15, 1)));
            Assert.Same(created, levels.Get(Number(15, 2)));
            Assert.Equal("level_15_2", created.LevelName);
            Assert.Same(created.LevelNumber, levels.LevelList.Last());
            // A name whose number is taken keeps the level's number, so no number is used twice.
            LevelData heart = levels.Get(Number(1, 1)).LevelData;
            levels.Rename(created.LevelNumber, "level_1_1");
            Assert.Equal(1, CountOf(levels, Number(1, 1)));
            Assert.True(levels.Exist(Number(15, 2)));
            Assert.Same(heart, levels.Get(Number(1, 1)).LevelData);
            Assert.Equal("level_15_2", created.LevelName);

            // Move: one place up or down the list, and nothing past either end.
            LevelNumber first = levels.LevelList[0];
            LevelNumber second = levels.LevelList[1];
            levels.Move(first, -1);
            Assert.Same(first, levels.LevelList[0]);
            levels.Move(first, +1);
            Assert.Same(second, levels.LevelList[0]);
            Assert.Same(first, levels.LevelList[1]);
            levels.Move(created.LevelNumber, +1);
            Assert.Same(created.LevelNumber, levels.LevelList.Last());

            // Remove: gone from the list and the database.
            levels.Remove(created.LevelNumber);
            Assert.Equal(count, levels.LevelList.Count);
            Assert.False(levels.Exist(Number(15, 2)));
        }

        [Fact]
        public void SaveAllAndPaletteSetWriteFilesTheNextStartReads()
        {
            string folder = TestPaths.FreshPersistentData();
            AssetBundleManager bundles = ShippedGame.Bundles(ShippedGame.Config());
            LevelDataBase levels = ShippedGame.Levels(bundles);
            LevelData heart = levels.Get(Number(1, 1)).LevelData;
            heart.Resize(heart.LevelGrid.RowCount, heart.LevelGrid.ColumnCount + 1);
            heart.Caption = "Red heart";
            levels.Save();
            // The palette file is read and written the same on a machine whose decimal separator
            // is a comma.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
            Index1<PaletteSlot> slot = new Index1<PaletteSlot>(20);
            try
            {
                PaletteData palette = ShippedGame.Palette(bundles);
                Assert.Equal(0.5f, palette.GetColor(new Index1<PaletteSlot>(2)).g);
                palette.SetColor(slot, new Color(0.25f, 0.5f, 0.75f, 1f));
                Assert.Equal(0.75f, ShippedGame.Palette(bundles).GetColor(slot).b);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }

            Assert.True(File.Exists(Path.Combine(folder, "level_1_1.txt")));
            LevelDataBase reloaded = ShippedGame.Levels(bundles);
            Assert.Equal(heart.LevelGrid.ColumnCount, reloaded.Get(Number(1, 1)).LevelData.LevelGrid.ColumnCount);
            Assert.Equal("Red heart", reloaded.Get(Number(1, 1)).LevelData.Caption);
            // Later tests read the shipped levels again.
            TestPaths.FreshPersistentData();
        }

        [Fact]
        public void CheckFindsUnsolvableLevelsAndTooManyGroups()
        {
            LevelDataBase levels = ShippedGame.Levels(ShippedGame.Bundles(ShippedGame.Config()));
            LevelPair levelPair = levels.Create(Number(2, 1));
            LevelData levelData = levelPair.LevelData;
            Index1<LevelColorSlot> color0 = new Index1<LevelColorSlot>(0);

            // Two cells on a diagonal: every line has one group of one, and line logic cannot
            // tell which diagonal it is.
            levelData.Resize(2, 2);
            levelData.Set(new Index2<LevelGrid>(0, 0), color0);
            levelData.Set(new Index2<LevelGrid>(1, 1), color0);
            LevelProgress levelProgress;
            LevelCheck levelCheck = BotController.CheckLevel(levelData, levelPair.LevelNumber, GameplayMode.Normal, out levelProgress, ShippedGame.DataBase());
            Assert.False(levelCheck.Completeness);
            Assert.True(levelCheck.GroupCheckResult);
            Assert.Contains("Row not completed. Row = 1, SetColor = 1", levelCheck.Log);
            Assert.Contains("Unknown cell count. Count = 4", levelCheck.Log);
            Assert.True(levelProgress.IsUnknown(new Index2<LevelGrid>(0, 1), color0));

            // Seven groups in one row solve, but fail the group check.
            levelData.Resize(1, 13);
            foreach (int column in Helper.Traverse(7))
            {
                levelData.Set(new Index2<LevelGrid>(0, column * 2), color0);
            }
            levelCheck = BotController.CheckLevel(levelData, levelPair.LevelNumber, GameplayMode.Normal, out levelProgress, ShippedGame.DataBase());
            Assert.True(levelCheck.Completeness);
            Assert.False(levelCheck.GroupCheckResult);
            Assert.Contains("Row = 1, SetColor = 1, Group count = 7", levelCheck.Log);
        }
    }
}
