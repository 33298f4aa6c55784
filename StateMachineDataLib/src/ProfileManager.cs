/*
 * Keeps a fixed set of player profile slots and tracks campaign progress in the profile that is
 * currently selected. The constructor builds one record per slot from the settings entries and
 * loads each slot that holds a profile. After that, every progress query or change goes through
 * the slot chosen by SettingsManager.CurrentProfileIndex. Completing a sublevel records gems and
 * completion, then works out again which sublevels and episodes are unlocked and which end dialogs
 * are due, and finally saves the record. Lookups search the profile's lists by level or episode
 * index, so those lists need an entry for every episode and sublevel, as CreateNewProfilePc builds
 * them.
 */
using CategoryTheoryLib;
using DataBaseLib;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UtilsLib;
using static UtilsLib.CompareHelper;

namespace StateMachineDataLib
{
    public class ProfileManager
    {
        /// <summary>
        /// Initialize only ever sets Initialized; this class never assigns the other values.
        /// </summary>
        public enum StateType
        {
            WaitForInitialize,
            Initialized,
            InitializationFailed,
            InitializedVersionAbsolete
        }

        readonly LogMessager LogMessager;
        /// <summary>
        /// Read once at construction and written into every profile that Create or Reset builds.
        /// </summary>
        readonly string DeviceId;
        public readonly SettingsManager SettingsManager;
        public readonly DataBase DataBase;
        public readonly System.Random Random;
        /// <summary>
        /// Holds one record per slot of ProfileSet; a slot with IsUndef counts as empty and can be
        /// filled by Create.
        /// </summary>
        public readonly Array1<ProfileSet, ProfileRecord> ProfileRecord;
        public StateType State;

        public ProfileManager(LogMessager logMessager, SettingsManager settingsManager, DataBase dataBase, System.Random random)
        {
            this.LogMessager = logMessager;
            this.SettingsManager = settingsManager;
            this.DataBase = dataBase;
            this.Random = random;
            // This must exist before Initialize runs, because Initialize fills it slot by slot.
            this.ProfileRecord = new Array1<ProfileSet, ProfileRecord>(SetInfoHelper.ProfileSet);
            DeviceId = PlatformHelper.GetDeviceId();
            Initialize();
        }

        /// <summary>
        /// The progress methods below all read through this property, so they expect the current
        /// slot to hold a loaded profile.
        /// </summary>
        public ProfileV1 CurrentProfile => this.ProfileRecord[this.SettingsManager.CurrentProfileIndex].Profile;
        public ProfileRecord CurrentProfileRecord => this.ProfileRecord[this.SettingsManager.CurrentProfileIndex];

        public void Initialize()
        {
            foreach (var index in this.ProfileRecord.TraverseIndex())
            {
                // Record objects are rebuilt from the settings entry on each call, replacing any
                // earlier ones.
                this.ProfileRecord.Set(index, new ProfileRecord(this.SettingsManager.Profile[index], null, index));
                if (!this.ProfileRecord[index].IsUndef())
                {
                    this.ProfileRecord[index].Load();
                }
            }

            this.State = StateType.Initialized;
        }

        /// <summary>
        /// Builds one sublevel state per episode and sublevel pair, in episode-major order, plus
        /// one state per episode. For example, 3 episodes of 5 sublevels give 15 sublevel states
        /// and 3 episode states, all with zero gems. Only the first sublevel and the first episode
        /// start unlocked.
        /// </summary>
        static ProfileV1 CreateNewProfilePc(string playerName, string deviceId)
        {
            var result = new ProfileV1
            {
                PlayerName = playerName,
                DeviceId = deviceId,
                SublevelStateList = SetInfoHelper.EpisodeSet.SelectMany(episodeIndex => SetInfoHelper.SublevelSet, (episodeIndex, sublevelIndex) => new { episodeIndex, sublevelIndex }).Select(b => new { b, levelNumber = new LevelNumber(b.episodeIndex, b.sublevelIndex) }).Select(b => CreateSublevelState(b.levelNumber)).ToList(),
                EpisodeStateList = SetInfoHelper.EpisodeSet.Select(CreateEpisodeState).ToList(),
                GameplayMode = GameplayMode.Unsellected,
            };
            return result;
        }

        static EpisodeState CreateEpisodeState(Index1<EpisodeSet> episodeIndex)
        {
            return new EpisodeState(episodeIndex, GetStartEpisodeStateType(episodeIndex));
        }

        static SublevelState CreateSublevelState(LevelNumber levelNumber)
        {
            bool show = (levelNumber.Episode == SetInfoHelper.EpisodeSet.MinIndex && levelNumber.Sublevel == SetInfoHelper.SublevelSet.MinIndex);
            return new SublevelState(levelNumber, 0, show ? SublevelStateType.Unlocked : SublevelStateType.Locked);
        }

        static EpisodeStateType GetStartEpisodeStateType(Index1<EpisodeSet> episodeIndex)
        {
            if (episodeIndex == SetInfoHelper.EpisodeSet.MinIndex)
            {
                return EpisodeStateType.EpisodeUnlocked;
            }
            else
            {
                return EpisodeStateType.EpisodeLocked;
            }
        }

        /// <summary>
        /// Yields a single entry: the first sublevel of the first episode, unlocked, with zero
        /// gems.
        /// </summary>
        static IEnumerable<SublevelState> GetNewProfileMobileSublevelStateList()
        {
            yield return new SublevelState(new LevelNumber(SetInfoHelper.EpisodeSet.MinIndex, SetInfoHelper.SublevelSet.MinIndex), 0, SublevelStateType.Unlocked);
        }

        /// <summary>
        /// A name made only of spaces counts as Empty, and so does an empty string, because All is
        /// true on no characters. Duplicate names are matched by exact, case-sensitive equality,
        /// and empty slots are skipped by the null check.
        /// </summary>
        public CreateProfileResult CheckPlayerName(string playerName)
        {
            if (playerName.All(c => c == ' '))
            {
                return CreateProfileResult.Empty;
            }
            else if (this.ProfileRecord.Any(r => r.Profile != null && r.Profile.PlayerName == playerName))
            {
                return CreateProfileResult.ExistName;
            }
            else
            {
                return CreateProfileResult.Ok;
            }
        }

        public bool EnableCreate()
        {
            // Creation is possible while at least one slot is empty.
            return this.ProfileRecord.Any(r => r.IsUndef());
        }

        public bool EnableRemove()
        {
            return this.CurrentProfileRecord.IsDef();
        }

        /// <summary>
        /// Fills the first empty slot in traversal order, saves it and selects it as current. The
        /// name is not checked here, so callers validate it with CheckPlayerName first and guard
        /// with EnableCreate, since a full set of slots throws.
        /// </summary>
        public void Create(string playerName)
        {
            var firstEmpty = this.ProfileRecord.FirstOrDefault(r => r.IsUndef());
            if (firstEmpty != null)
            {
                firstEmpty.Profile = CreateNewProfilePc(playerName, DeviceId);
                firstEmpty.Save();
                this.SettingsManager.CurrentProfileIndex = firstEmpty.Index;
            }
            else
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Keeps the profiles packed at the front by shifting each later record down one slot.
        /// Example with four slots and index 1 removed: slot 1 takes slot 2's profile, slot 2 takes
        /// slot 3's, and slot 3 is cleared. The ascending order matters, because each slot copies
        /// from its neighbour before that neighbour is overwritten.
        /// </summary>
        public void Remove(Index1<ProfileSet> profileIndex)
        {
            foreach(var index in this.ProfileRecord.TraverseIndex())
            {
                if (index.GreaterOrEqual(profileIndex))
                {
                    if (index.Equals(ProfileRecord.SetInfo.MaxIndex))
                    {
                        this.ProfileRecord[index].Remove();
                    }
                    else
                    {
                        this.ProfileRecord[index].MoveFrom(this.ProfileRecord[index.Plus(1)]);
                    }
                }
            }

            // If the removed profile was the current one, selection falls back to the first slot.
            // A current index above the removed one is shifted down by one, so it keeps pointing at
            // the same profile after it moved.
            if (SettingsManager.CurrentProfileIndex == profileIndex)
            {
                SettingsManager.CurrentProfileIndex = SetInfoHelper.ProfileSet.MinIndex;
            }
            else if (SettingsManager.CurrentProfileIndex.GreaterOrEqual(profileIndex))
            {
                SettingsManager.CurrentProfileIndex = SettingsManager.CurrentProfileIndex.Plus(-1);
            }
        }

        public void Reset()
        {
            // Replaces the current profile with a fresh one under a fixed default name, discarding
            // all its progress, and saves it at once.
            this.CurrentProfileRecord.Profile = CreateNewProfilePc("Vasya", DeviceId);
            this.CurrentProfileRecord.Save();
        }

        public int GetSublevelGemLogic(LevelNumber levelNumber)
        {
            var state = GetSublevelState(levelNumber);
            return state.GemLogic;
        }

        public SublevelStateType GetSublevelStateTypeLogic(LevelNumber levelNumber)
        {
            var state = GetSublevelState(levelNumber);
            return state.StateTypeLogic;
        }

        /// <summary>
        /// The first sublevel of the first episode is always unlockable. The first sublevel of the
        /// episode right after MainEpisodeIndex depends on the bonus condition. Every other
        /// sublevel needs its predecessor completed, and the predecessor of an episode's first
        /// sublevel is the last sublevel of the previous episode; for example, episode 2's first
        /// sublevel waits on episode 1's last one.
        /// </summary>
        bool NeedUnlockSublevel(LevelNumber levelNumber)
        {
            if (levelNumber.Episode == SetInfoHelper.EpisodeSet.MinIndex && levelNumber.Sublevel == SetInfoHelper.SublevelSet.MinIndex)
            {
                return true;
            }
            else if (levelNumber.Episode == GameplayHelper.MainEpisodeIndex.Plus(1) && levelNumber.Sublevel == SetInfoHelper.SublevelSet.MinIndex)
            {
                return NeedUnlockBonusEpisode();
            }
            else
            {
                var prev = levelNumber.Sublevel == SetInfoHelper.SublevelSet.MinIndex ? new LevelNumber(levelNumber.Episode.Plus(-1), SetInfoHelper.SublevelSet.MaxIndex) : new LevelNumber(levelNumber.Episode, levelNumber.Sublevel.Plus(-1));
                var state = GetSublevelStateTypeLogic(prev);
                return state == SublevelStateType.Completed;
            }
        }

        bool NeedUnlockBonusEpisode()
        {
            // True only when every sublevel in episodes up to and including MainEpisodeIndex is
            // completed with at least 2 gems. A single completed sublevel with 1 gem keeps the
            // bonus episode locked.
            return SetInfoHelper.EpisodeSet.Where(episodeIndex => episodeIndex <= GameplayHelper.MainEpisodeIndex).SelectMany(episodeIndex => SetInfoHelper.SublevelSet, (episodeIndex, sublevelIndex) => new { episodeIndex, sublevelIndex }).Select(b => new { b, levelNumber = new LevelNumber(b.episodeIndex, b.sublevelIndex) }).Select(b => new { b, state = GetSublevelState(b.levelNumber).StateTypeLogic }).Select(b => new { b, gem = GetSublevelState(b.b.levelNumber).GemLogic }).All(i => i.b.state == SublevelStateType.Completed && i.gem >= 2);
        }

        SublevelState GetSublevelState(LevelNumber levelNumber)
        {
            try
            {
                // First throws when no state matches, so a missing entry is logged and then
                // rethrown to the caller.
                return this.CurrentProfile.SublevelStateList.First(s => CompareHelper.IsEqual(s.LevelNumber, levelNumber));
            }
            catch (Exception e)
            {
                Debug.Log(levelNumber);
                throw e;
            }
        }

        EpisodeState GetEpisodeState(Index1<EpisodeSet> episodeIndex)
        {
            // Returns null when no entry matches, so the callers that read a field from the result
            // would then throw.
            return this.CurrentProfile.EpisodeStateList.FirstOrDefault(s => CompareHelper.IsEqual(s.EpisodeIndex, episodeIndex));
        }

        public int GetEpisodeGem(Index1<EpisodeSet> episodeIndex)
        {
            // The episode's gem count is its weakest sublevel: gems of 3, 2 and 3 give 2, and any
            // unplayed sublevel at 0 makes it 0.
            return SetInfoHelper.SublevelSet.Min(levelIndex => GetSublevelGemLogic(new LevelNumber(episodeIndex, levelIndex)));
        }

        public EpisodeStateType GetEpisodeStateLogic(Index1<EpisodeSet> levelIndex)
        {
            return GetEpisodeState(levelIndex).EpisodeStateLogic;
        }

        public void SetGameplayMode(GameplayMode gameplayMode)
        {
            CurrentProfile.GameplayMode = gameplayMode;
            CurrentProfileRecord.Save();
        }

        public void CompleteSublevel(LevelNumber levelNumber, int gem)
        {
            CompleteSublevel(levelNumber, gem, true);
        }

        /// <summary>
        /// Gems only ever rise, so replaying a level with fewer gems keeps the best result. The
        /// level is marked completed before the unlock checks, so it already counts toward its
        /// successor. needSave set to false lets batch callers save once at the end.
        /// </summary>
        public void CompleteSublevel(LevelNumber levelNumber, int gem, bool needSave)
        {
            var state = GetSublevelState(levelNumber);

            if (state.GemLogic < gem)
            {
                state.GemLogic = gem;
            }

            state.StateTypeLogic = SublevelStateType.Completed;

            // Sublevels are updated before episodes, because an episode's state is derived from
            // its sublevels' lock states.
            CheckUnlockSublevel();
            CheckUnlockEpisode();

            if (needSave)
            {
                CurrentProfileRecord.Save();
            }
        }

        /// <summary>
        /// Assigns every episode a freshly computed state. The end dialog is flagged only while it
        /// is still None, so a dialog already flagged or Showed is never reset by later
        /// completions.
        /// </summary>
        void CheckUnlockEpisode()
        {
            foreach (var episodeIndex in SetInfoHelper.EpisodeSet)
            {
                var type = CalcEpisodeStateType(episodeIndex);
                var episdodeState = GetEpisodeState(episodeIndex);
                episdodeState.EpisodeStateLogic = type;
                if (NeedShowDialogEnd(episodeIndex) && episdodeState.DialogEndState == DialogStateType.None)
                {
                    episdodeState.DialogEndState = DialogStateType.NeedShow;
                }
            }
        }

        bool NeedShowDialogEnd(Index1<EpisodeSet> episodeIndex)
        {
            var completed = SetInfoHelper.SublevelSet.All(sublevelIndex =>
            {
                LevelNumber levelNumber = new LevelNumber(episodeIndex, sublevelIndex);
                SublevelStateType state = GetSublevelState(levelNumber).StateTypeLogic;
                return state == SublevelStateType.Completed;
            });
            return completed;
        }

        EpisodeStateType CalcEpisodeStateType(Index1<EpisodeSet> episodeIndex)
        {
            // One sublevel that is unlocked or completed is enough to unlock the whole episode.
            var any = SetInfoHelper.SublevelSet.Any(sublevelIndex =>
            {
                LevelNumber levelNumber = new LevelNumber(episodeIndex, sublevelIndex);
                SublevelStateType state = GetSublevelState(levelNumber).StateTypeLogic;
                return state != SublevelStateType.Locked;
            });
            if (any)
            {
                return EpisodeStateType.EpisodeUnlocked;
            }
            else
            {
                return EpisodeStateType.EpisodeLocked;
            }
        }

        /// <summary>
        /// Only moves Locked to Unlocked and never relocks a sublevel or touches Completed ones. A
        /// single pass is enough, because the unlock rules depend on Completed states, which this
        /// loop does not change.
        /// </summary>
        void CheckUnlockSublevel()
        {
            foreach (var episodeIndex in SetInfoHelper.EpisodeSet)
            {
                foreach (var sublevelIndex in SetInfoHelper.SublevelSet)
                {
                    var levelNumber = new LevelNumber(episodeIndex, sublevelIndex);
                    var needUnlock = NeedUnlockSublevel(levelNumber);
                    if (needUnlock)
                    {
                        var sublevelState = GetSublevelState(levelNumber);
                        if (sublevelState.StateTypeLogic == SublevelStateType.Locked)
                        {
                            sublevelState.StateTypeLogic = SublevelStateType.Unlocked;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives every sublevel 3 gems without a save per level, then saves once. Because 3 is at
        /// least 2, this also meets the bonus-episode condition.
        /// </summary>
        public void CheatCompleteAll()
        {
            foreach (var episodeIndex in SetInfoHelper.EpisodeSet)
            {
                foreach (var sublevelIndex in SetInfoHelper.SublevelSet)
                {
                    var levelNumber = new LevelNumber(episodeIndex, sublevelIndex);
                    CompleteSublevel(levelNumber, 3, false);
                }
            }
            CurrentProfileRecord.Save();
        }

        public DialogStateType GetDialogStartState(Index1<EpisodeSet> episodeIndex)
        {
            EpisodeState state = GetEpisodeState(episodeIndex);
            return state.DialogStartState;
        }

        public DialogStateType GetDialogEndState(Index1<EpisodeSet> episodeIndex)
        {
            EpisodeState state = GetEpisodeState(episodeIndex);
            return state.DialogEndState;
        }

        /// <summary>
        /// Each dialog setter saves the record right away, so the change persists even if no level
        /// is completed afterwards.
        /// </summary>
        public void SetDialogStartShowed(Index1<EpisodeSet> episodeIndex)
        {
            EpisodeState state = GetEpisodeState(episodeIndex);
            state.DialogStartState = DialogStateType.Showed;
            CurrentProfileRecord.Save();
        }

        /// <summary>
        /// Unlike the automatic path in CheckUnlockEpisode, this sets NeedShow whatever the current
        /// state is, including Showed.
        /// </summary>
        public void SetDialogEndNeedShow(Index1<EpisodeSet> episodeIndex)
        {
            EpisodeState state = GetEpisodeState(episodeIndex);
            state.DialogEndState = DialogStateType.NeedShow;
            CurrentProfileRecord.Save();
        }

        public void SetDialogEndShowed(Index1<EpisodeSet> episodeIndex)
        {
            EpisodeState state = GetEpisodeState(episodeIndex);
            state.DialogEndState = DialogStateType.Showed;
            CurrentProfileRecord.Save();
        }
    }
}
