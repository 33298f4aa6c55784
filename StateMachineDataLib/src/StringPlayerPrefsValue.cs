/*
 * Stores a string setting in PlayerPrefs through its own copy of the key, Param, which holds the
 * same string as the base class's param.
 */
using UnityEngine;

namespace StateMachineDataLib
{
    public class StringPlayerPrefsValue : PlayerPrefsValue<string>
    {
        private readonly string Param;

        public StringPlayerPrefsValue(string param) : base(param)
        {
            Param = param;
        }

        protected override string Get()
        {
            return PlayerPrefs.GetString(Param);
        }

        protected override void Save(string value)
        {
            PlayerPrefs.SetString(Param, value);
        }
    }
}
