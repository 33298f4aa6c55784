/*
 * Holds one player's saved progress and converts it to and from the dictionary form that MiniJson
 * uses. It covers the player name, device id, sublevel and episode state lists and the gameplay
 * mode. The key constants below are the names in the saved text, so changing one stops older saved
 * profiles from matching that field.
 */
using System.Collections.Generic;
using DataBaseLib;
using MiniJsonLib;
using UtilsLib;

namespace StateMachineDataLib
{
    public class ProfileV1 : IDeserializable, ISerializable
    {
        private const string PlayerNameParam = "playerName";
        private const string DeviceIdParam = "deviceId";

        private const string SublevelStateListParam = "sublevelStateList";
        private const string EpisodeStateListParam = "episodeStateList";
        private const string GameplayModeParam = "gameplayMode";

        public string PlayerName;
        public string DeviceId;
        public List<SublevelState> SublevelStateList;

        public List<EpisodeState> EpisodeStateList;

        public GameplayMode GameplayMode;

        /// <summary>
        /// Each field is read through MiniJsonHelper with a converter matched to its type; the
        /// lists convert element by element into SublevelState and EpisodeState.
        /// </summary>
        public void Deserialize(Dictionary<string, object> dict)
        {
            MiniJsonHelper.Deserialize(dict, ref PlayerName, PlayerNameParam, MiniJsonHelper.ConvertString);
            MiniJsonHelper.Deserialize(dict, ref DeviceId, DeviceIdParam, MiniJsonHelper.ConvertString);
            
            MiniJsonHelper.Deserialize(dict, ref SublevelStateList, SublevelStateListParam, MiniJsonHelper.ConvertList(MiniJsonHelper.ConvertType<SublevelState>));
            MiniJsonHelper.Deserialize(dict, ref EpisodeStateList, EpisodeStateListParam, MiniJsonHelper.ConvertList(MiniJsonHelper.ConvertType<EpisodeState>));
            // The enum is saved as its integer and cast back, so reordering GameplayMode members
            // changes what saved profiles mean.
            MiniJsonHelper.Deserialize(dict, ref GameplayMode, GameplayModeParam, MiniJsonHelper.ConvertEnum(i => (GameplayMode) i));
        }

        public void Serialize(Dictionary<string, object> dict)
        {
            // Dictionary.Add throws if a key is already present, so Serialize expects an empty
            // dictionary.
            dict.Add(PlayerNameParam, PlayerName);
            dict.Add(DeviceIdParam, DeviceId);
            
            // Each list element is serialized into its own dictionary through
            // MiniJsonHelper.SerializeType.
            MiniJsonHelper.Add(dict, SublevelStateListParam, SublevelStateList, MiniJsonHelper.SerializeList<SublevelState, Dictionary<string, object>>(MiniJsonHelper.SerializeType));
            MiniJsonHelper.Add(dict, EpisodeStateListParam, EpisodeStateList, MiniJsonHelper.SerializeList<EpisodeState, Dictionary<string, object>>(MiniJsonHelper.SerializeType));
            dict.Add(GameplayModeParam, (int) GameplayMode);
        }
    }
}
