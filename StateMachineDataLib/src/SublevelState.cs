/*
 * Records one sublevel's progress, its LevelNumber, the GemLogic int and a SublevelStateType, and
 * converts it to and from a MiniJson dictionary. ProfileV1 keeps lists of these records. The
 * parameterless constructor leaves the fields at their defaults until Deserialize fills them.
 */
using System.Collections.Generic;
using DataBaseLib;
using MiniJsonLib;
using UtilsLib;

namespace StateMachineDataLib
{
    public class SublevelState : IDeserializable, ISerializable
    {
        private const string LevelNumberParam = "levelNumber";
        /// <summary>
        /// GemLogic is saved under the key "starLogic"; saved profiles contain this key, so it must
        /// stay as is for existing data to load.
        /// </summary>
        private const string GemLogicParam = "starLogic";
        private const string StateTypeLogicParam = "stateTypeLogic";

        public LevelNumber LevelNumber;
        public int GemLogic;
        public SublevelStateType StateTypeLogic;
        
        public SublevelState()
        {
        }

        public SublevelState(LevelNumber levelNumber, int gemLogic, SublevelStateType stateTypeLogic)
        {
            LevelNumber = levelNumber;
            GemLogic = gemLogic;
            StateTypeLogic = stateTypeLogic;
        }

        public void Deserialize(Dictionary<string, object> dict)
        {
            MiniJsonHelper.Deserialize(dict, ref LevelNumber, LevelNumberParam, MiniJsonHelper.ConvertType<LevelNumber>);
            MiniJsonHelper.Deserialize(dict, ref GemLogic, GemLogicParam, MiniJsonHelper.ConvertInt);
            // The enum is saved as its integer, so reordering SublevelStateType members changes
            // what saved records mean.
            MiniJsonHelper.Deserialize(dict, ref StateTypeLogic, StateTypeLogicParam, MiniJsonHelper.ConvertEnum(i => (SublevelStateType) i));
        }

        public void Serialize(Dictionary<string, object> dict)
        {
            MiniJsonHelper.Add(dict, LevelNumberParam, LevelNumber, MiniJsonHelper.SerializeType);
            // Dictionary.Add throws on a key that is already present, so Serialize expects an
            // empty dictionary.
            dict.Add(GemLogicParam, GemLogic);
            dict.Add(StateTypeLogicParam, (int) StateTypeLogic);
        }
    }
}
