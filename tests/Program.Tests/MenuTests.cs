using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CategoryTheoryLib;
using DataBaseLib;
using GuiLib;
using LevelMenuStateLib;
using StateMachineDataLib;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class MenuTests
    {
        private static readonly Index1<EpisodeSet> EpisodeOne = new Index1<EpisodeSet>(1);

        /// <summary>
        /// The JSON tables, then the dialog XML of the configured language, as Data.LoadLanguage
        /// and LoadDataBaseBundle2 load them.
        /// </summary>
        private static DataBase LoadDialogs(ApplicationConfig config)
        {
            DataBase dataBase = ShippedGame.DataBase();
            string fileName = new AssetBundleManager(config).GetFileNameLocalized(AssetBundleManager.AssetType.LocalizationDialog, "en");
            XmlHelper.LoadFromXmlNode(dataBase.DialogTable, File.ReadAllText(Application.streamingAssetsPath + "/Bundles/" + fileName));
            return dataBase;
        }

        private static ProfileManager NewProfileManager(ApplicationConfig config, DataBase dataBase)
        {
            return new ProfileManager(new LogMessager(), new SettingsManager("en", null, config), dataBase, new System.Random(1));
        }

        [Fact]
        public void DialogueFileErrorsNameTheBadEntry()
        {
            DataBase dataBase = ShippedGame.DataBase();
            // An unknown tag is skipped; the phrase after it is still read.
            XmlHelper.LoadFromXmlNode(dataBase.DialogTable,
                "<d><r id='3' Type='2'><Wave/><Phrase Pers='hare' Direction='left'><TranslateText value='Hi'/></Phrase></r></d>");
            PhraseDialogAction phrase = (PhraseDialogAction)Assert.Single(dataBase.DialogTable[3].DialogActionList);
            Assert.Equal(DialogPersType.Hare, phrase.Pers);
            Assert.Equal("Hi", phrase.TranslateText);

            Exception badPers = Assert.Throws<Exception>(() => XmlHelper.LoadFromXmlNode(dataBase.DialogTable,
                "<d><r id='4' Type='2'><Phrase Pers='troll' Direction='left' TranslateText='Hi'/></r></d>"));
            Assert.Equal("troll", badPers.InnerException.Message);
            Exception noType = Assert.Throws<Exception>(() => XmlHelper.LoadFromXmlNode(dataBase.DialogTable, "<d><r id='5'/></d>"));
            Assert.Contains("'Type'", noType.InnerException.Message);
            Exception noRecord = Assert.Throws<Exception>(() => XmlHelper.LoadFromXmlNode(dataBase.DialogTable, "<d><r id='99' Type='2'/></d>"));
            Assert.Contains("no table with id 99", noRecord.Message);
        }

        /// <summary>
        /// What the level menu (box state and gems, pictures of completed boxes), the episode menu
        /// (lock, lowest gem, blue puzzle star) and LevelMenuController.Sync (dialogue states) read
        /// from the current profile, before and after episode 1 is played, and again from the
        /// profile files on the next start.
        /// </summary>
        [Fact]
        public void MenusReadProgressFromTheProfileFiles()
        {
            TestPaths.FreshPersistentData();
            ApplicationConfig config = ShippedGame.Config();
            DataBase dataBase = ShippedGame.DataBase();
            ProfileManager profiles = NewProfileManager(config, dataBase);
            profiles.Create("Ann");
            LevelNumber[] episodeOne = SetInfoHelper.SublevelSet.Select(sublevel => new LevelNumber(EpisodeOne, sublevel)).ToArray();
            LevelNumber puzzle = new LevelNumber(EpisodeOne, GameplayHelper.PuzzleSublevelIndex);

            Assert.Equal(new[] { SublevelStateType.Unlocked }.Concat(Enumerable.Repeat(SublevelStateType.Locked, 9)), episodeOne.Select(profiles.GetSublevelStateTypeLogic));
            Assert.All(episodeOne, level => Assert.Equal(0, profiles.GetSublevelGemLogic(level)));
            Assert.Equal(EpisodeStateType.EpisodeUnlocked, profiles.GetEpisodeStateLogic(EpisodeOne));
            Assert.Equal(EpisodeStateType.EpisodeLocked, profiles.GetEpisodeStateLogic(EpisodeOne.Plus(1)));
            Assert.Equal(EpisodeStateType.EpisodeLocked, profiles.GetEpisodeStateLogic(GameplayHelper.BonusEpisodeIndex));
            Assert.Equal(DialogStateType.NeedShow, profiles.GetDialogStartState(EpisodeOne));
            Assert.Equal(DialogStateType.None, profiles.GetDialogEndState(EpisodeOne));

            // The start dialogue is marked as shown when it starts; then the player wins every
            // sublevel, one of them with only 2 gems.
            profiles.SetDialogStartShowed(EpisodeOne);
            foreach (LevelNumber level in episodeOne)
            {
                profiles.CompleteSublevel(level, level.Sublevel.Value == 4 ? 2 : 3);
            }
            Assert.All(episodeOne, level => Assert.Equal(SublevelStateType.Completed, profiles.GetSublevelStateTypeLogic(level)));
            Assert.Equal(2, profiles.GetEpisodeGem(EpisodeOne));
            Assert.Equal(SublevelStateType.Completed, profiles.GetSublevelStateTypeLogic(puzzle));
            Assert.Equal(EpisodeStateType.EpisodeUnlocked, profiles.GetEpisodeStateLogic(EpisodeOne.Plus(1)));
            Assert.Equal(DialogStateType.Showed, profiles.GetDialogStartState(EpisodeOne));
            Assert.Equal(DialogStateType.NeedShow, profiles.GetDialogEndState(EpisodeOne));

            // Once the end dialogue has played, replaying a sublevel does not ask for it again.
            profiles.SetDialogEndShowed(EpisodeOne);
            profiles.CompleteSublevel(episodeOne[3], 3);
            Assert.Equal(DialogStateType.Showed, profiles.GetDialogEndState(EpisodeOne));
            Assert.Equal(3, profiles.GetEpisodeGem(EpisodeOne));

            ProfileManager reloaded = NewProfileManager(config, dataBase);
            Assert.Equal("Ann", reloaded.CurrentProfile.PlayerName);
            Assert.Equal(episodeOne.Select(profiles.GetSublevelStateTypeLogic), episodeOne.Select(reloaded.GetSublevelStateTypeLogic));
            Assert.Equal(3, reloaded.GetEpisodeGem(EpisodeOne));
            Assert.Equal(EpisodeStateType.EpisodeUnlocked, reloaded.GetEpisodeStateLogic(EpisodeOne.Plus(1)));
            Assert.Equal(DialogStateType.Showed, reloaded.GetDialogStartState(EpisodeOne));
            Assert.Equal(DialogStateType.Showed, reloaded.GetDialogEndState(EpisodeOne));
        }

        /// <summary>
        /// Plays the shipped start dialogue of episode 1 through the level menu's DialogController
        /// and lists the effects it queues on the level menu's effect controller, one batch per
        /// click, with the sounds and portraits loaded from the dialog bundle.
        /// </summary>
        [Fact]
        public void StartDialogueQueuesOneBatchPerClick()
        {
            TestPaths.FreshPersistentData();
            ApplicationConfig config = ShippedGame.Config();
            DataBase dataBase = LoadDialogs(config);
            IMenuMachine machine = MenuMachine.Create(ShippedGame.Bundles(config), new SettingsManager("en", null, config));
            QueuedFx fx = new QueuedFx(machine);
            DialogController dialog = new DialogController(machine, machine, machine, EpisodeOne, fx);

            dialog.StartDialog(dataBase.GetEpisode(EpisodeOne).GetDialogStart(), DialogController.AfterDialogActionType.LoadFirstLevel);
            Assert.True(dialog.IsStarted());
            Assert.Equal(new[] { typeof(DialogStartFxProcess), typeof(SetActiveFxProcess), typeof(DialogPlayMusicClipFxProcess), typeof(DialogShowScrollFxProcess) }, fx.Take());
            dialog.Next();
            Assert.Equal(new[] { typeof(DialogHideScrollFxProcess), typeof(DialogShowPersFxProcess), typeof(DialogShowCloudFxProcess) }, fx.Take());
            dialog.Next();
            Assert.Equal(new[] { typeof(PlaySoundFxProcess), typeof(DialogHidePersAndBaloonFxProcess), typeof(DialogShowPersFxProcess), typeof(DialogShowCloudFxProcess) }, fx.Take());
            // The same character again only swaps the text.
            dialog.Next();
            Assert.Equal(new[] { typeof(DialogHideTextFxProcess), typeof(DialogShowTextFxProcess) }, fx.Take());
            // The pause hides the cat; the volume is relative to the volume at the start (0.5).
            dialog.Next();
            List<FxProcess> batch = fx.Queued.ToList();
            Assert.Equal(new[] { typeof(DialogHidePersAndBaloonFxProcess), typeof(TimeoutFxProcess), typeof(SetMusicVolumeFxProcess), typeof(DialogShowPersFxProcess), typeof(DialogShowCloudFxProcess) }, fx.Take());
            Assert.Equal(1.5f, ((TimeoutFxProcess)batch[1]).Timeout);
            Assert.Equal(0.25f, ((SetMusicVolumeFxProcess)batch[2]).Volume);
            Assert.Equal(DialogPersType.Fairy, ((DialogShowPersFxProcess)batch[3]).DialogPersType);
            dialog.Next();
            fx.Take();
            // After the last phrase: the first level loads, the volume is restored and the sound
            // started by the dialogue is stopped.
            dialog.Next();
            batch = fx.Queued.ToList();
            Assert.Equal(new[] { typeof(DialogHidePersAndBaloonFxProcess), typeof(DialogEndFxProcess), typeof(LoadMosaicFxProcess), typeof(SetMusicVolumeFxProcess), typeof(StopSoundFxProcess) }, fx.Take());
            Assert.False(((DialogEndFxProcess)batch[1]).ShowMenu);
            LevelNumber firstLevel = ((LoadMosaicFxProcess)batch[2]).LevelNumber;
            Assert.Equal((EpisodeOne, SetInfoHelper.SublevelSet.MinIndex), (firstLevel.Episode, firstLevel.Sublevel));
            Assert.Equal(0.5f, ((SetMusicVolumeFxProcess)batch[3]).Volume);
            Assert.Equal("cat_laugh", Assert.Single(((StopSoundFxProcess)batch[4]).AudioClipList).name);

            // A StartAnimation step fires its trigger on the named object's animator, and the
            // dialogue goes on to its next step in the same click.
            DataBase animated = ShippedGame.DataBase();
            XmlHelper.LoadFromXmlNode(animated.DialogTable,
                "<d><r id='3' Type='2'><StartAnimation gameObject='Gnome' trigger='jump'/><Phrase Pers='dwarf' Direction='left' TranslateText='Hop!'/></r></d>");
            new DialogController(machine, machine, machine, EpisodeOne, fx).StartDialog(animated.DialogTable[3], DialogController.AfterDialogActionType.None);
            batch = fx.Queued.ToList();
            Assert.Equal(new[] { typeof(DialogStartFxProcess), typeof(StartAnimationFxProcess), typeof(DialogShowPersFxProcess), typeof(DialogShowCloudFxProcess) }, fx.Take());
            Animator gnome = new GameObject("Gnome").AddComponent<Animator>();
            FxProcessRender render = fx.GetFxProcessRender(batch[1]);
            render.OnStartProcess();
            Assert.True(((Dictionary<int, bool>)typeof(Animator).GetField("parameters", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gnome))[Animator.StringToHash("jump")]);
            Assert.Equal(FxProcessRender.StateType.NeedDestroy, render.State);
            UnityEngine.Object.Destroy(gnome.gameObject);

            // Every character of the shipped dialogues has its portrait in the dialog bundle.
            foreach (PhraseDialogAction phrase in dataBase.DialogTable.Values.Where(table => table.DialogActionList != null).SelectMany(table => table.DialogActionList).OfType<PhraseDialogAction>().Where(phrase => phrase.Pers != DialogPersType.Scroll))
            {
                Assert.NotNull(DialogSceneCanvas.GetCharacterSprite(phrase.Pers, machine));
            }
        }

        /// <summary>
        /// The step a dialogue queues after its last phrase, for each follow-up the level menu asks
        /// for: stay in the menu, go on to the next episode (playing its start dialogue when the
        /// story is replayed), play this episode's end, or go to the main menu.
        /// </summary>
        [Fact]
        public void DialogueEndsWithTheFollowUpItWasStartedWith()
        {
            TestPaths.FreshPersistentData();
            ApplicationConfig config = ShippedGame.Config();
            DataBase dataBase = LoadDialogs(config);
            IMenuMachine machine = MenuMachine.Create(ShippedGame.Bundles(config), new SettingsManager("en", null, config));

            List<FxProcess> Play(DialogController.AfterDialogActionType action)
            {
                QueuedFx fx = new QueuedFx(machine);
                DialogController dialog = new DialogController(machine, machine, machine, EpisodeOne, fx);
                dialog.StartDialog(dataBase.GetEpisode(EpisodeOne).GetDialogEnd(), action);
                while (!fx.Queued.OfType<DialogEndFxProcess>().Any())
                {
                    dialog.Next();
                }
                return fx.Queued.SkipWhile(process => !(process is DialogEndFxProcess)).ToList();
            }

            List<FxProcess> stay = Play(DialogController.AfterDialogActionType.None);
            Assert.True(((DialogEndFxProcess)stay[0]).ShowMenu);
            Assert.IsType<SetMusicVolumeFxProcess>(stay[1]);
            Assert.Equal(new[] {
                (EpisodeOne.Plus(1), LevelMenuOption.None),
                (EpisodeOne.Plus(1), LevelMenuOption.PlayDialogStart),
                (EpisodeOne, LevelMenuOption.PlayDialogEnd) },
                new[] {
                    DialogController.AfterDialogActionType.LoadNextEpisode,
                    DialogController.AfterDialogActionType.LoadNextEpisodeAutoPlay,
                    DialogController.AfterDialogActionType.LoadThisEpisodeAutoPlayEnd }
                .Select(action => (LoadEpisodeFxProcess)Play(action)[1])
                .Select(load => (load.EpisodeIndex, load.LevelMenuOption)));
            Assert.IsType<LoadMainMenuFxProcess>(Play(DialogController.AfterDialogActionType.LoadMainMenu)[1]);
            Assert.Equal("magic_chime", Assert.Single(((StopSoundFxProcess)stay.Last()).AudioClipList).name);
        }

        /// <summary>
        /// The level menu's effect controller with no scene objects behind it: it records each effect
        /// the dialogue queues (the renders only start on its OnUpdate, which is not run here).
        /// </summary>
        private class QueuedFx : LevelMenuFxController
        {
            public readonly List<FxProcess> Queued = new List<FxProcess>();

            public QueuedFx(IMenuMachine machine) : base(machine, machine, machine, machine, null, null, null)
            {
            }

            public override FxProcessRender GetFxProcessRender(FxProcess fxProcess)
            {
                Queued.Add(fxProcess);
                return base.GetFxProcessRender(fxProcess);
            }

            public IEnumerable<Type> Take()
            {
                Type[] types = Queued.Select(process => process.GetType()).ToArray();
                Queued.Clear();
                return types;
            }
        }

        public interface IMenuMachine : IStateMachineAbm, IStateMachineDb, IStateMachineStpSmLoc, IStateMachineSdp, IStateMachineSwitcher
        {
        }

        /// <summary>
        /// Answers the two state machine calls the dialogue makes as TerminalLib.StateMachine does
        /// (bundle assets, the music volume setting); the machine itself needs engine prefabs.
        /// </summary>
        public class MenuMachine : DispatchProxy
        {
            private AssetBundleManager Bundles;
            private SettingsManager Settings;

            public static IMenuMachine Create(AssetBundleManager bundles, SettingsManager settings)
            {
                IMenuMachine machine = DispatchProxy.Create<IMenuMachine, MenuMachine>();
                ((MenuMachine)(object)machine).Bundles = bundles;
                ((MenuMachine)(object)machine).Settings = settings;
                return machine;
            }

            protected override object Invoke(MethodInfo method, object[] args)
            {
                switch (method.Name)
                {
                    case nameof(IStateMachineSm.GetMusicVolume):
                        return Settings.GetMusicVolume();
                    case nameof(IStateMachineAbm.Load):
                        MethodInfo load = typeof(AssetBundleManager).GetMethod(nameof(AssetBundleManager.Load), new[] { typeof(AssetBundleManager.AssetType), typeof(string) });
                        return load.MakeGenericMethod(method.GetGenericArguments()).Invoke(Bundles, args);
                    default:
                        throw new NotSupportedException(method.Name);
                }
            }
        }
    }
}
