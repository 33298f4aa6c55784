/*
 * Stores a float setting directly in PlayerPrefs under the constructor's key. The existence check
 * and reset are inherited from PlayerPrefsValue.
 */
using UnityEngine;

namespace StateMachineDataLib
{
    public class FloatPlayerPrefsValue : PlayerPrefsValue<float>
    {
        public FloatPlayerPrefsValue(string param) : base(param) { }

        protected override float Get()
        {
            return PlayerPrefs.GetFloat(param);
        }

        protected override void Save(float value)
        {
            PlayerPrefs.SetFloat(param, value);
        }
    }
}
