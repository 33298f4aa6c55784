/*
 * Stores an int setting directly in PlayerPrefs under the constructor's key. The existence check
 * and reset are inherited from PlayerPrefsValue.
 */
using UnityEngine;

namespace StateMachineDataLib
{
    public class IntPlayerPrefsValue : PlayerPrefsValue<int>
    {
        public IntPlayerPrefsValue(string param) : base(param) { }

        protected override int Get()
        {
            return PlayerPrefs.GetInt(param);
        }

        protected override void Save(int value)
        {
            PlayerPrefs.SetInt(param, value);
        }
    }
}
