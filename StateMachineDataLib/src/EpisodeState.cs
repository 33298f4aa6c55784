/*
 * Holds one episode's progress (its index, its state logic, and whether its start and end dialogs
 * still need showing) and converts it to and from a string-keyed dictionary for MiniJson storage.
 * Serialize writes the index through MiniJsonHelper and the three enums as plain ints. Deserialize
 * reads the same keys back and turns the ints into enums.
 */
using System.Collections.Generic;
using CategoryTheoryLib;
using DataBaseLib;
using MiniJsonLib;

namespace StateMachineDataLib {
    public class EpisodeState : IDeserializable, ISerializable {
        public Index1<EpisodeSet> EpisodeIndex;
        public EpisodeStateType EpisodeStateLogic;
        public DialogStateType DialogStartState;
        public DialogStateType DialogEndState;

        /// <summary>
        /// Serialize and Deserialize share these key names, so renaming one stops already saved
        /// data from being read.
        /// </summary>
        private const string EpisodeIndexParam = "episodeIndex";
        private const string EpisodeStateLogicParam = "episodeStateLogic";
        private const string DialogStartStateParam = "dialogStartState";
        private const string DialogEndStateParam = "dialogEndState";

        /// <summary>
        /// Leaves every field at its default so that Deserialize can fill them.
        /// </summary>
        public EpisodeState() {}

        /// <summary>
        /// A new episode starts with its start dialog pending and no end dialog state.
        /// </summary>
        public EpisodeState(Index1<EpisodeSet> levelIndex, EpisodeStateType episodeState) {
            EpisodeIndex = levelIndex;
            EpisodeStateLogic = episodeState;
            DialogStartState = DialogStateType.NeedShow;
            DialogEndState = DialogStateType.None;
        }

        public void Deserialize(Dictionary<string, object> dict) {
            dict.Deserialize(ref EpisodeIndex, EpisodeIndexParam, MiniJsonHelper.ConvertType<Index1<EpisodeSet>>);
            dict.Deserialize(ref EpisodeStateLogic, EpisodeStateLogicParam,
                MiniJsonHelper.ConvertEnum<EpisodeStateType>(i => (EpisodeStateType) i));
            dict.Deserialize(ref DialogStartState, DialogStartStateParam,
                MiniJsonHelper.ConvertEnum<DialogStateType>(i => (DialogStateType) i));
            dict.Deserialize(ref DialogEndState, DialogEndStateParam,
                MiniJsonHelper.ConvertEnum<DialogStateType>(i => (DialogStateType) i));
        }

        public void Serialize(Dictionary<string, object> dict) {
            dict.Add(EpisodeIndexParam, EpisodeIndex, MiniJsonHelper.SerializeType);
            dict.Add(EpisodeStateLogicParam, (int) EpisodeStateLogic);
            dict.Add(DialogStartStateParam, (int) DialogStartState);
            dict.Add(DialogEndStateParam, (int) DialogEndState);
        }
    }
}
