/*
 * Tooltip panel contract: show localized or plain text at a real-screen position, or hide the
 * panel.
 */
using CategoryTheoryLib;

namespace GuiLib
{
    public interface IStateMachineStp
    {
        void ShowTooltipPanel(DataBaseLib.LocalizedTextType text, XVector2<RealScreenSpace> position);
        void ShowTooltipPanel(string text, XVector2<RealScreenSpace> position);
        void HideTooltipPanel();
    }
}
