/*
 * A radio button that toggles: each click flips Selected, stores the new value and passes it to
 * the listener given by SetListener.
 */
using System;
using DataBaseLib;
using InterfacesLib;
using UnityEngine;
using UnityEngine.UI;
using UtilsLib;
using UnityEngine.Events;

namespace GuiLib
{
    class CheckboxGui : RadioButtonGui, ICheckboxGui
    {
        Action<bool> OnChangeValue;

        public CheckboxGui(LocalizedTextType localizedTextType, IStateMachineStpSmLoc localizer, GameObject gameObject) : base(localizedTextType, localizer, gameObject)
        {
            SetClickAction(OnClick, SoundType.Pushed4);
        }

        public void SetListener(Action<bool> onChangeValue)
        {
            this.OnChangeValue = onChangeValue;
        }
        void OnClick()
        {
            var newValue = !Selected;
            SetSelected(newValue);

            // A listener must be set before the first click, since it is invoked here without a
            // check.
            this.OnChangeValue(newValue);
        }
    }
}
