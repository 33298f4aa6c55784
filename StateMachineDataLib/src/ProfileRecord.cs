/*
 * Pairs one profile storage slot with its parsed ProfileV1 and its ProfileSet index. Save writes
 * the profile into the slot as JSON and Load parses it back. The slot counts as empty when it
 * holds the undefined marker that Remove writes.
 */
using MiniJsonLib;

namespace StateMachineDataLib
{
    public class ProfileRecord
    {
        public readonly SettingsValue<string> ProfilePlayerPrefsValue;
        public ProfileV1 Profile;
        public readonly CategoryTheoryLib.Index1<ProfileSet> Index;

        public ProfileRecord(SettingsValue<string> profilePlayerPrefsValue, ProfileV1 profile, CategoryTheoryLib.Index1<ProfileSet> index)
        {
            ProfilePlayerPrefsValue = profilePlayerPrefsValue;
            Profile = profile;
            Index = index;
        }

        public bool IsDef()
        {
            return !IsUndef();
        }

        public bool IsUndef()
        {
            return SettingsManager.IsProfileUndefined(ProfilePlayerPrefsValue);
        }

        public void Save()
        {
            string profileSerialized = MiniJsonHelper.Serialize(Profile);
            // Assigning Value writes the slot's storage straight away.
            ProfilePlayerPrefsValue.Value = profileSerialized;
        }

        public void Load()
        {
            string profileSerialized = ProfilePlayerPrefsValue.Value;
            UnityEngine.Debug.Log(profileSerialized);
            // The text is parsed through ProfileHelper with version argument 1.
            Profile = ProfileHelper.Deserialize(profileSerialized, 1);
        }

        /// <summary>
        /// Takes over another record's profile object and raw stored text, then marks that record's
        /// slot undefined, so the profile lives in only one slot afterwards.
        /// </summary>
        public void MoveFrom(ProfileRecord record)
        {
            Profile = record.Profile;
            ProfilePlayerPrefsValue.Value = record.ProfilePlayerPrefsValue.Value;
            record.Remove();
        }

        public void Remove()
        {
            // The in-memory profile is cleared, and the stored text is replaced by the undefined
            // marker rather than removed.
            Profile = null;
            SettingsManager.SetProfileUndefined(ProfilePlayerPrefsValue);
        }
    }
}
