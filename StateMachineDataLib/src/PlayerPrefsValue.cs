/*
 * Base for settings kept in Unity PlayerPrefs under the constructor's key. Subclasses supply typed
 * Get and Save, while the existence check and Reset use HasKey and DeleteKey.
 */
using UnityEngine;

namespace StateMachineDataLib
{
    public abstract class PlayerPrefsValue<T> : SettingsValue<T>
    {
        protected readonly string param;

        protected PlayerPrefsValue(string param)
        {
            this.param = param;
        }

        protected override bool Exist()
        {
            return PlayerPrefs.HasKey(param);
        }

        public override void Reset()
        {
            PlayerPrefs.DeleteKey(param);
        }
    }
}
