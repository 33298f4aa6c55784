/*
 * Stores a bool setting in PlayerPrefs as an int, 1 for true and 0 for false. On reading, any
 * nonzero stored int counts as true.
 */
using UnityEngine;

namespace StateMachineDataLib
{
    public class BoolPlayerPrefsValue : PlayerPrefsValue<bool>
    {
        public BoolPlayerPrefsValue(string param) : base(param) {}

        protected override bool Get()
        {
            return PlayerPrefs.GetInt(param) != 0;
        }

        protected override void Save(bool value)
        {
            PlayerPrefs.SetInt(param, value ? 1 : 0);
        }
    }
}
