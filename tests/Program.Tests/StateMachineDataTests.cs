/*
 * Drives the game's profile, settings, shipped-data and platform-controller code against the
 * shipped Assets folder, with a fresh persistent data folder per test. The profile and settings
 * tests build SettingsManager and ProfileManager from the shipped config, then build new ones on
 * the same folder to stand in for a restart and check what was written. The data tests run the
 * bundle manager until it reports Inited, then load levels, localisation tables, palette and
 * constants from it as the game does. The platform tests swap the config's platform line and check
 * the Steam and VK start paths. Each test that touches settings calls
 * TestPaths.FreshPersistentData first, so no file from an earlier test is read back.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using CategoryTheoryLib;
using DataBaseLib;
using StateMachineDataLib;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class ProfileAndSettingsTests
    {
        /// <summary>
        /// The null second argument leaves no platform-reported language, the role the
        /// three-argument SettingsManager call in the settings test gives to "fr".
        /// </summary>
        private static SettingsManager NewSettings()
        {
            ApplicationConfig config = ShippedGame.Config();
            return new SettingsManager(config.GetDefaultLanguageId(), null, config);
        }

        private static ProfileManager NewProfiles(SettingsManager settings)
        {
            // The fixed seed 1 makes any random choice the manager makes the same on every run.
            return new ProfileManager(new LogMessager(), settings, ShippedGame.DataBase(), new System.Random(1));
        }

        private static LevelNumber Level(int episode, int sublevel)
        {
            // Level(1, 1) is the first sublevel of the first episode, the one the progress test
            // finds unlocked on a new profile.
            return new LevelNumber(new Index1<EpisodeSet>(episode), new Index1<SublevelSet>(sublevel));
        }

        [Fact]
        public void ProfileIsCreatedSelectedAndRemovedThroughTheSettingsFiles()
        {
            string folder = TestPaths.FreshPersistentData();
            ProfileManager profiles = NewProfiles(NewSettings());
            // Blank and whitespace-only names are both refused as Empty, even before any profile
            // exists.
            Assert.Equal(CreateProfileResult.Empty, profiles.CheckPlayerName("   "));
            Assert.Equal(CreateProfileResult.Empty, profiles.CheckPlayerName(""));
            profiles.Create("Ann");
            profiles.Create("Bob");
            profiles.Create("Cid");
            Assert.Equal(CreateProfileResult.ExistName, profiles.CheckPlayerName("Bob"));
            Assert.Equal(CreateProfileResult.Ok, profiles.CheckPlayerName("Dan"));
            // Three creates fill slots 0, 1 and 2, and the current-profile file then holds "2",
            // the slot of the last profile created.
            Assert.Equal("2", File.ReadAllText(Path.Combine(folder, "CurrentProfile.txt")));
            Assert.Contains("\"Bob\"", File.ReadAllText(Path.Combine(folder, "ProfileRecord_1.txt")));

            // CurrentProfile follows the settings' index, so setting it to 1 selects Bob, whose
            // record was written to ProfileRecord_1.txt.
            profiles.SettingsManager.CurrentProfileIndex = new Index1<ProfileSet>(1);
            Assert.Equal("Bob", profiles.CurrentProfile.PlayerName);
            // Bob is the current profile here, which is what makes the current slot fall back
            // after the removal.
            profiles.Remove(new Index1<ProfileSet>(1));

            // A restart reads the files back: Cid moved down into slot 1, slot 2 is empty, and the current
            // profile fell back to slot 0.
            ProfileManager reloaded = NewProfiles(NewSettings());
            Assert.Equal(new[] { "Ann", "Cid" }, reloaded.ProfileRecord.Where(r => r.IsDef()).Select(r => r.Profile.PlayerName).ToArray());
            // A freed slot is written as the literal text "undef" rather than being deleted.
            Assert.Equal("undef", File.ReadAllText(Path.Combine(folder, "ProfileRecord_2.txt")));
            Assert.Equal("Ann", reloaded.CurrentProfile.PlayerName);
            // Once removed, a name can be used again.
            Assert.Equal(CreateProfileResult.Ok, reloaded.CheckPlayerName("Bob"));

            // Removing a profile other than the current one keeps the current slot.
            reloaded.Remove(new Index1<ProfileSet>(1));
            Assert.Equal("Ann", reloaded.CurrentProfile.PlayerName);
            Assert.True(reloaded.EnableCreate());
        }

        [Fact]
        public void SettingsAreWrittenAndReadBackThroughTheFileValues()
        {
            string folder = TestPaths.FreshPersistentData();
            SettingsManager settings = NewSettings();
            // Building the manager on an empty folder writes the config's default language
            // straight away.
            Assert.Equal("en", File.ReadAllText(Path.Combine(folder, "LanguageId.txt")));
            Assert.Equal(SettingsManager.DefaultVolume, settings.GetMusicVolume());
            Assert.True(settings.Profile.All(SettingsManager.IsProfileUndefined));

            // Each value is written when it is set, so the next manager built on the same folder
            // reads it back.
            settings.SoundVolume.Value = 0.25f;
            settings.MusicVolume.Value = 0.75f;
            settings.MusicEnabled.Value = false;
            settings.UseCustomCursor.Value = true;
            settings.CurrentCrystalIndex = new Index1<CrystalSet>(5);
            settings.GameplayTrack.Value = 3;

            // Values already on disk win over the defaults; a reset value gets its default again.
            settings.GameplayTrack.Reset();
            SettingsManager again = NewSettings();
            Assert.Equal(0.25f, again.GetSoundVolume());
            // GetMusicVolume gives 0 while music is disabled, although the stored MusicVolume is
            // still 0.75, as the next check shows.
            Assert.Equal(0f, again.GetMusicVolume());
            Assert.Equal(0.75f, again.MusicVolume.Value);
            Assert.True(again.UseCustomCursor.Value);
            Assert.Equal(5, again.CurrentCrystalIndex.Value);
            // Reset put the track back to its default 0, and that default is what the restart
            // reads.
            Assert.Equal(0, again.GameplayTrack.Value);

            // A language the platform reports but the config does not list is not taken.
            TestPaths.FreshPersistentData();
            ApplicationConfig config = ShippedGame.Config();
            Assert.Equal("en", new SettingsManager("en", "fr", config).LanguageId.Value);
        }

        [Fact]
        public void CompletingASublevelUnlocksTheNextAndTheBonusEpisodeNeedsTwoGemsEverywhere()
        {
            TestPaths.FreshPersistentData();
            ProfileManager profiles = NewProfiles(NewSettings());
            profiles.Create("Ann");
            Assert.Equal(SublevelStateType.Unlocked, profiles.GetSublevelStateTypeLogic(Level(1, 1)));
            Assert.Equal(SublevelStateType.Locked, profiles.GetSublevelStateTypeLogic(Level(1, 2)));

            // Two completions of the same sublevel with 3 and then 1 gems keep the higher count,
            // 3.
            profiles.CompleteSublevel(Level(1, 1), 3);
            profiles.CompleteSublevel(Level(1, 1), 1);
            Assert.Equal(3, profiles.GetSublevelGemLogic(Level(1, 1)));
            // One completion opens only the following sublevel: 1-2 opens, 1-3 stays locked, and
            // so does episode 2.
            Assert.Equal(SublevelStateType.Unlocked, profiles.GetSublevelStateTypeLogic(Level(1, 2)));
            Assert.Equal(SublevelStateType.Locked, profiles.GetSublevelStateTypeLogic(Level(1, 3)));
            Assert.Equal(EpisodeStateType.EpisodeLocked, profiles.GetEpisodeStateLogic(new Index1<EpisodeSet>(2)));

            // Episodes 1-10 all complete, one sublevel with a single gem: episode 2 opens, the bonus episode 11
            // stays locked until that sublevel is replayed with two gems.
            foreach (int episode in Enumerable.Range(1, 10))
            {
                foreach (int sublevel in Enumerable.Range(1, 10))
                {
                    // Every sublevel gets 2 gems except 4-7, which gets 1; these calls pass false
                    // as a third argument, unlike the two-argument calls before and after the
                    // loop.
                    profiles.CompleteSublevel(Level(episode, sublevel), episode == 4 && sublevel == 7 ? 1 : 2, false);
                }
            }
            Assert.Equal(EpisodeStateType.EpisodeUnlocked, profiles.GetEpisodeStateLogic(new Index1<EpisodeSet>(2)));
            Assert.Equal(DialogStateType.NeedShow, profiles.GetDialogEndState(new Index1<EpisodeSet>(1)));
            // The episode's gem count is 1, the count of its weakest sublevel 4-7, not the 2 the
            // other nine sublevels hold.
            Assert.Equal(1, profiles.GetEpisodeGem(new Index1<EpisodeSet>(4)));
            Assert.Equal(SublevelStateType.Locked, profiles.GetSublevelStateTypeLogic(Level(11, 1)));
            Assert.Equal(EpisodeStateType.EpisodeLocked, profiles.GetEpisodeStateLogic(new Index1<EpisodeSet>(11)));

            profiles.CompleteSublevel(Level(4, 7), 2);
            Assert.Equal(SublevelStateType.Unlocked, profiles.GetSublevelStateTypeLogic(Level(11, 1)));
            // Only the first sublevel of episode 11 opens; episode 12 stays locked.
            Assert.Equal(SublevelStateType.Locked, profiles.GetSublevelStateTypeLogic(Level(12, 1)));

            // The progress was saved with the last completion.
            Assert.Equal(SublevelStateType.Unlocked, NewProfiles(NewSettings()).GetSublevelStateTypeLogic(Level(11, 1)));
        }
    }

    public class ShippedDataTests
    {
        private static string ShippedConfigText()
        {
            return File.ReadAllText(ShippedGame.StreamingAssets + "config.txt");
        }

        [Fact]
        public void ConfigRefusesAMissingKeyOrAnUnknownPlatform()
        {
            string text = ShippedConfigText();
            // Removing the line only works if the shipped config uses "\n" line endings; otherwise
            // Replace changes nothing and no exception is thrown.
            Exception missing = Assert.Throws<Exception>(() => new ApplicationConfig(text.Replace("music_bundle=music\n", "")));
            Assert.Contains("music_bundle", missing.Message);
            // Listing a used language without a localization_base_bundle entry for it is refused,
            // and the message names the missing key.
            Exception language = Assert.Throws<Exception>(() => new ApplicationConfig(text + "used_language=de\n"));
            Assert.Contains("localization_base_bundle[de]", language.Message);
            Assert.Throws<Exception>(() => new ApplicationConfig(text.Replace("platform=Windows", "platform=Linux")));
            Assert.Throws<Exception>(() => new ApplicationConfig(text.Replace("platform=Windows\n", "")));
            // WindowsSteam and OSXVk without their extra keys are refused; with steamAppId=480 the
            // value is parsed to the unsigned 480.
            Assert.Throws<Exception>(() => new ApplicationConfig(text.Replace("platform=Windows", "platform=WindowsSteam")));
            Assert.Throws<Exception>(() => new ApplicationConfig(text.Replace("platform=Windows", "platform=OSXVk")));
            Assert.Equal(480u, new ApplicationConfig(text.Replace("platform=Windows", "platform=WindowsSteam\nsteamAppId=480")).SteamAppId);
        }

        [Fact]
        public void LevelsPaletteAndConstantsLoadFromTheShippedBundles()
        {
            TestPaths.FreshPersistentData();
            AssetBundleManager bundles = ShippedGame.Bundles(ShippedGame.Config());
            // Bundles stops after 100 updates even if loading is unfinished, so this check catches
            // a load that never completes.
            Assert.True(bundles.Inited);

            LevelDataBase levels = ShippedGame.Levels(bundles);
            // Level 1-1 is the 5-row "Heart" with two colours: cell (2, 2) has colour 1, the
            // corner cell (0, 0) is empty and colour slot 1 uses crystal 9.
            LevelData heart = levels.Get(new LevelNumber(new Index1<EpisodeSet>(1), new Index1<SublevelSet>(1))).LevelData;
            Assert.Equal("Heart", heart.Caption);
            Assert.Equal(5, heart.LevelGrid.RowCount);
            Assert.Equal(2, heart.ColorUsedCount);
            Assert.Equal(1, heart.CellColor.Get(new Index2<LevelGrid>(2, 2)).Value);
            Assert.True(GameplayHelper.IsEmptyColor(heart.CellColor.Get(new Index2<LevelGrid>(0, 0))));
            Assert.Equal(9, heart.ColorCrystalArray.Get(new Index1<LevelColorSlot>(1)).Value);
            Exception absent = Assert.Throws<Exception>(() => levels.Get(new LevelNumber(new Index1<EpisodeSet>(15), new Index1<SublevelSet>(1))));
            // No episode 15 is shipped, and the error names the missing level as "15 1".
            Assert.Contains("15 1", absent.Message);

            // Each episode of the table: what its level menu, mosaics and puzzle load, as Data loads them.
            DataBase dataBase = ShippedGame.DataBase();
            // The English mosaic and dialog tables are read from the bundle files named by the
            // manager, not through the bundle loader.
            XmlHelper.LoadFromXml(dataBase.MosaicTable, File.ReadAllText(ShippedGame.StreamingAssets + "Bundles/" + bundles.GetFileNameLocalized(AssetBundleManager.AssetType.LocalizationMosaics, "en")));
            XmlHelper.LoadFromXmlNode(dataBase.DialogTable, File.ReadAllText(ShippedGame.StreamingAssets + "Bundles/" + bundles.GetFileNameLocalized(AssetBundleManager.AssetType.LocalizationDialog, "en")));
            // The level list holds exactly ten sublevels for each episode in the table.
            Assert.Equal(dataBase.EpisodeTable.Count * 10, levels.LevelList.Count);
            foreach (EpisodeTable episode in dataBase.EpisodeTable.Values)
            {
                Index1<EpisodeSet> episodeIndex = new Index1<EpisodeSet>(episode.Index);
                foreach (Index1<SublevelSet> sublevel in SetInfoHelper.SublevelSet)
                {
                    LevelNumber levelNumber = new LevelNumber(episodeIndex, sublevel);
                    LevelData levelData = levels.Get(levelNumber).LevelData;
                    Assert.Equal(levelData.Caption, dataBase.GetMosaicTable(levelNumber).GetText());
                    // The bot must be able to complete each level in Normal mode; the caption
                    // becomes the failure message so a failing level is named.
                    Assert.True(MosaicStateLib.BotController.CheckLevel(levelData, levelNumber, GameplayMode.Normal, out _, dataBase).Completeness, levelData.Caption);
                }
                Assert.NotEmpty(episode.GetDialogStart().DialogActionList);
                Assert.NotEmpty(episode.GetDialogEnd().DialogActionList);
                // The format pads the index to two digits, so episode 3 looks up
                // "puzzle_03_small".
                Assert.NotNull(bundles.Load<Sprite>(AssetBundleManager.AssetType.BackgroundsAssets, string.Format("puzzle_{0:00}_small", episode.Index)));
                Assert.NotNull(bundles.Load<Texture>(AssetBundleManager.AssetType.BackgroundsAssets, PuzzleStateLib.PuzzleHelper.GetPuzzleBackgroundTextureName(episodeIndex)));
            }

            PaletteData palette = ShippedGame.Palette(bundles);
            Assert.Equal(new Color(0.85f, 0.15f, 0.15f, 1f), palette.GetColor(new Index1<PaletteSlot>(1)));
            Assert.Equal(new Color(0.85f, 0.75f, 0.35f, 1f), palette.GetColor(new Index1<PaletteSlot>(20)));

            // What the start goes on to load by name from the other bundles, as Data and SoundManager do.
            XmlHelper.LoadFromXml(dataBase.GlobalConstantTable, bundles.Load<TextAsset>(AssetBundleManager.AssetType.Database, "global_constant_table").text);
            // The constant table must be loaded before LateSettingsManager is built, because the
            // dark theme default is read from it.
            Assert.False(new LateSettingsManager(dataBase).DarkTheme.Value);
            Assert.NotNull(bundles.Load<AudioClip>(AssetBundleManager.AssetType.Music, "music_track_start"));
            Assert.NotNull(bundles.Load<Sprite>(AssetBundleManager.AssetType.LocalizationFlag, "en", "flag"));
            // Asking the bundle for a level file it lacks throws instead of returning null.
            Assert.Throws<Exception>(() => bundles.Load<TextAsset>(AssetBundleManager.AssetType.LevelDataBase, "level_15_1.txt"));
        }

        [Fact]
        public void LanguageSwitchLoadsTheLocalisationFilesIntoTheDataBase()
        {
            TestPaths.FreshPersistentData();
            ApplicationConfig config = ShippedGame.Config();
            SettingsManager settings = new SettingsManager(config.GetDefaultLanguageId(), null, config);
            DataBase dataBase = ShippedGame.DataBase();
            // The Space splitter set here does not survive the switch: after switching to English
            // the number comes out as "12,345".
            dataBase.SetNumberSplitterType(NumberSplitterType.Space);

            // Data's constructor also builds the SoundManager, which needs the SoundManagerPref prefab (engine
            // content), so the switch runs on a Data holding only the parts it uses.
            Data data = (Data)RuntimeHelpers.GetUninitializedObject(typeof(Data));
            // The field names must match the private fields of Data exactly, or GetField returns
            // null and SetValue throws a NullReferenceException.
            typeof(Data).GetField("AssetBundleManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(data, ShippedGame.Bundles(config));
            typeof(Data).GetField("SettingsManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(data, settings);
            typeof(Data).GetField("DataBase").SetValue(data, dataBase);
            // Setting "xx" first proves that the "en" later found in the LanguageId file was
            // written by the switch itself.
            settings.LanguageId.Value = "xx";
            data.SwitchLanguage("en");

            Assert.Equal("en", File.ReadAllText(SettingsManager.PersistentDataPathFile("LanguageId")));
            Assert.Equal("12,345", dataBase.GetLocalizedNumber(12345));
            Assert.Equal("Mosaic Puzzles", dataBase.GetLocalizedText(LocalizedTextType.GameCaption));
            Assert.Equal("Episode 1", dataBase.GetEpisode(new Index1<EpisodeSet>(1)).GetCaption());
            Assert.Equal("Heart", dataBase.GetMosaicTable(new LevelNumber(new Index1<EpisodeSet>(1), new Index1<SublevelSet>(1))).GetText());
            Assert.Equal("Star", dataBase.GetMosaicTable(new LevelNumber(new Index1<EpisodeSet>(1), new Index1<SublevelSet>(10))).GetText());
            Assert.NotEmpty(dataBase.GetEpisode(new Index1<EpisodeSet>(1)).GetDialogStart().DialogActionList);
            Assert.NotEmpty(dataBase.GetEpisode(new Index1<EpisodeSet>(1)).GetDialogEnd().DialogActionList);

            // A language the config lists no files for has no localisation file name.
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => data.SwitchLanguage("de"));
        }
    }

    public class PlatformControllerTests
    {
        private static ApplicationConfig PlatformConfig(string platform)
        {
            // Replacing "platform=Windows" lets one call insert both the platform and any extra
            // key line after it.
            return new ApplicationConfig(File.ReadAllText(ShippedGame.StreamingAssets + "config.txt").Replace("platform=Windows", platform));
        }

        [Fact]
        public void SteamTakesItsFailedStartPathAndTheQueueWaitsForIdle()
        {
            // Console.Error is captured only around the constructor, to read Steam's start failure
            // message, and is restored in finally even if construction throws.
            TextWriter error = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            SteamPlatformController steam;
            try
            {
                steam = new SteamPlatformController(PlatformConfig("platform=WindowsSteam\nsteamAppId=480"));
            }
            finally
            {
                Console.SetError(error);
            }
            Assert.Contains("SteamAPI_Init() failed", log.ToString());
            // The constructor creates a WinSteamMono object, which stays uninitialised when Steam
            // fails to start.
            Assert.False(GameObject.Find("WinSteamMono").GetComponent<WinSteamMono>().Initialized);
            // With Steam not started there is no default language to report.
            Assert.Null(steam.GetDefaultLanguageId());
            Assert.True(PlayerLoop.RunFrames(1));
            PlayerLoop.End();

            // The stats request queued at construction runs on the first update; a store queued after it
            // waits while Steam is busy (its answer never comes when Steam did not start).
            Assert.Equal(SteamStateType.Idle, steam.State);
            // The store is queued after the stats request, so the first update starts the request
            // and the store waits.
            steam.StoreStats();
            steam.OnUpdate();
            Assert.Equal(SteamStateType.WaitRequestCurrentStats, steam.State);
            steam.OnUpdate();
            steam.OnUpdate();
            // Further updates leave the state unchanged, so the queued store never runs while the
            // request is pending.
            Assert.Equal(SteamStateType.WaitRequestCurrentStats, steam.State);
        }

        [Fact]
        public void VkSignInEndsNotPaidUnlessTheServiceSaysPaid()
        {
            var config = PlatformConfig("platform=WindowsVk\nvkAppId=1");
            VK.SDK.VKSDK.StandIn.Reset();
            var noService = new VkPlatformController(new LogMessager(), config);
            Assert.True(noService.IsAuthError());
            Assert.Equal(5, noService.GetAuthErrorCode());

            // A sign-in without a paid answer ends as not paid, though the user id 42 is still
            // kept.
            VK.SDK.VKSDK.StandIn.SetSignIn("token", 42);
            var notPaid = new VkPlatformController(new LogMessager(), config);
            Assert.True(notPaid.IsAuthNotPaid());
            Assert.Equal(42, notPaid.UserId);

            // A saved token asks the paid status at once (phase 1); only the service's own answer opens the game.
            VK.SDK.VKSDK.StandIn.SetSavedSignIn("saved", 7);
            VK.SDK.VKSDK.StandIn.SetPaid(true);
            Assert.True(new VkPlatformController(new LogMessager(), config).IsAuthOk());
            VK.SDK.VKSDK.StandIn.Reset();
        }
    }
}
