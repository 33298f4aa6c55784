/*
 * Owns the persistent game settings as file-backed SettingsValue objects, one text file per
 * setting under Application.persistentDataPath plus one per profile slot. The constructor first
 * creates every value, then calls InitDefault on each, which loads an existing file or writes the
 * default. Values are only meaningful after that. Typed properties convert the stored ints into
 * Index1 values, and the static helpers mark or test a profile slot through a sentinel string.
 */
using CategoryTheoryLib;
using DataBaseLib;
using UnityEngine;

namespace StateMachineDataLib
{
    public class SettingsManager
    {
        /// <summary>
        /// These keys are also the file names, so renaming one leaves the old file unread and that
        /// setting falls back to its default.
        /// </summary>
        private const string SoundVolumeParam = "SoundVolume";
        private const string MusicVolumeParam = "MusicVolume";
        private const string MusicEnabledParam = "MusicEnabled";
        private const string CurrentProfileParam = "CurrentProfile";
        private const string ProfileVersionParam = "ProfileVersion";
        private const string ProfileParam = "ProfileRecord";
        /// <summary>
        /// Sentinel text that an empty profile slot holds; a real serialized profile must never
        /// equal it.
        /// </summary>
        private const string ProfileUndefValue = "undef";
        private const string ShowGridVariantParam = "ShowGridVariant";
        private const string UseCustomCursorParam = "UseCustomCursor";
        private const string GameplayTrackParam = "GameplayTrack";
        private const string LanguageIdParam = "LanguageId";
        private const string CrystalIndexValueParam = "CrystalIndexValue";
        private const string DotIndexValueParam = "DotIndexValue";


        public readonly SettingsValue<float> SoundVolume;
        /// <summary>
        /// Used as the first-run level for both sound and music volume.
        /// </summary>
        public const float DefaultVolume = 0.5f;

        public readonly SettingsValue<float> MusicVolume;

        public readonly SettingsValue<bool> MusicEnabled;

        public readonly SettingsValue<int> ProfileVersion;

        public readonly SettingsValue<int> CurrentProfile;

        public readonly SettingsValue<int> ShowGridVariantIndex;
        public readonly SettingsValue<bool> UseCustomCursor;

        public readonly SettingsValue<int> GameplayTrack;

        public readonly SettingsValue<string> LanguageId;

        public readonly SettingsValue<int> CrystalIndexValue;

        public readonly SettingsValue<int> DotIndexValue;

        /// <summary>
        /// One string setting per ProfileSet index, each holding either a serialized profile or the
        /// undefined sentinel.
        /// </summary>
        public readonly Array1<ProfileSet, SettingsValue<string>> Profile;

        private const int BuildProfileVersion = 11;

        public readonly ApplicationConfig ApplicationConfig;

        public SettingsManager(string applicationConfigDefaultLanguageId, string platformControllerDefaultLanguageId, ApplicationConfig applicationConfig)
        {
            ApplicationConfig = applicationConfig;
            // Each path comes from PersistentDataPathFile; for example SoundVolume is stored in
            // SoundVolume.txt inside the persistent data folder.
            SoundVolume = new FloatFileValue(PersistentDataPathFile(SoundVolumeParam));
            MusicVolume = new FloatFileValue(PersistentDataPathFile(MusicVolumeParam));
            MusicEnabled = new BoolFileValue(PersistentDataPathFile(MusicEnabledParam));
            ProfileVersion = new IntFileValue(PersistentDataPathFile(ProfileVersionParam));
            CurrentProfile = new IntFileValue(PersistentDataPathFile(CurrentProfileParam));
            ShowGridVariantIndex = new IntFileValue(PersistentDataPathFile(ShowGridVariantParam));
            UseCustomCursor = new BoolFileValue(PersistentDataPathFile(UseCustomCursorParam));
            GameplayTrack = new IntFileValue(PersistentDataPathFile(GameplayTrackParam));
            LanguageId = new StringFileValue(PersistentDataPathFile(LanguageIdParam));
            CrystalIndexValue = new IntFileValue(PersistentDataPathFile(CrystalIndexValueParam));
            DotIndexValue = new IntFileValue(PersistentDataPathFile(DotIndexValueParam));
            Profile = new Array1<ProfileSet, SettingsValue<string>>(SetInfoHelper.ProfileSet);
            foreach (var i in Profile.TraverseIndex())
            {
                // Slot files are named from the profile key and the index's string form, so each
                // slot has its own file.
                Profile[i] = new StringFileValue(PersistentDataPathFile($"{ProfileParam}_{i}"));
            }

            // The platform language is used only when it is non-null and known to the application
            // config; otherwise the config default applies. This matters only on first run,
            // because InitDefault keeps an existing LanguageId file.
            var defaultLanguageId = platformControllerDefaultLanguageId != null && applicationConfig.ExistLanguage(platformControllerDefaultLanguageId)
                ? platformControllerDefaultLanguageId
                : applicationConfigDefaultLanguageId;
            Debug.Log(defaultLanguageId);
            // Defaults are applied only after all values exist. Until InitDefault runs, a value's
            // Value is default(T), because nothing has been read yet.
            SoundVolume.InitDefault(DefaultVolume);
            MusicVolume.InitDefault(DefaultVolume);
            MusicEnabled.InitDefault(true);
            CurrentProfile.InitDefault(0);
            ProfileVersion.InitDefault(1);
            ShowGridVariantIndex.InitDefault(0);
            UseCustomCursor.InitDefault(false);
            GameplayTrack.InitDefault(0);
            LanguageId.InitDefault(defaultLanguageId);
            CrystalIndexValue.InitDefault(0);
            DotIndexValue.InitDefault(0);
            {
                foreach (var i in Profile.TraverseIndex())
                {
                    // Slots without a file are created holding the sentinel, so IsProfileUndefined
                    // works on every slot from the start.
                    Profile[i].InitDefault(ProfileUndefValue);
                }
            }
        }

        public Index1<ProfileSet> CurrentProfileIndex
        {
            // The raw int is wrapped as it is, whereas the crystal and dot indices below go
            // through their set's internal-index conversion.
            get { return new Index1<ProfileSet>(CurrentProfile.Value); }
            set { CurrentProfile.Value = value.Value; }
        }

        public Index1<CrystalSet> CurrentCrystalIndex
        {
            // The file stores the set's internal index, and FromInternalIndex turns it back into
            // an Index1; the setter reverses this.
            get { return SetInfoHelper.CrystalSet.FromInternalIndex(CrystalIndexValue.Value); }
            set { CrystalIndexValue.Value = SetInfoHelper.CrystalSet.GetInternalIndex(value); }
        }

        public Index1<DotSet> CurrentDotIndex
        {
            get { return SetInfoHelper.DotSet.FromInternalIndex(DotIndexValue.Value); }
            set { DotIndexValue.Value = SetInfoHelper.DotSet.GetInternalIndex(value); }
        }

        public static void SetProfileUndefined(SettingsValue<string> profile)
        {
            // The Value setter writes the sentinel to the slot's file straight away.
            profile.Value = ProfileUndefValue;
        }

        public static bool IsProfileUndefined(SettingsValue<string> profile)
        {
            return profile.Value == ProfileUndefValue;
        }

        /// <summary>
        /// Every slot gets the sentinel and slot 0 becomes current; the files stay on disk holding
        /// the sentinel.
        /// </summary>
        public void ResetAllProfile()
        {
            foreach (var p in Profile)
            {
                SetProfileUndefined(p);
            }

            CurrentProfile.Value = 0;
        }

        public static string PersistentDataPathFile(string param)
        {
            // For example, "MusicVolume" maps to persistentDataPath + "/MusicVolume.txt".
            return string.Format("{0}/{1}.txt", Application.persistentDataPath, param);
        }

        public float GetSoundVolume()
        {
            return SoundVolume.Value;
        }

        public float GetMusicVolume()
        {
            // Disabled music reports 0 without touching the stored MusicVolume, so enabling it
            // again restores the previous level.
            if (MusicEnabled.Value)
            {
                return MusicVolume.Value;
            }
            else
            {
                return 0;
            }
        }
    }
}
