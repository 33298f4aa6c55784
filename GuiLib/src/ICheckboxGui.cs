/*
 * Checkbox contract: a radio button that reports value changes through a boolean callback.
 */
using System;

namespace GuiLib
{
    public interface ICheckboxGui : IRadioButtonGui
    {
        void SetListener(Action<bool> onChangeValue);
    }
}
