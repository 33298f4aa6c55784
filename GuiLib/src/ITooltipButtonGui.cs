/*
 * Button contract with settable tooltip text and a switch to enable the tooltip.
 */
namespace GuiLib
{
    public interface ITooltipButtonGui : IButtonGui
    {
        void SetTooltipText(string text);
        void SetEnableTooltip(bool enable);
    }
}
