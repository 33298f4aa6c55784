/*
 * Radio button contract: a button with selection state and a localization refresh.
 */
using DataBaseLib;

namespace GuiLib
{
    public interface IRadioButtonGui : IButtonGui
    {
        void SetSelected(bool selected);
        void RefreshLocalization();
    }
}
