/*
 * Queries used for tooltip display: whether the element is interactable and whether it is
 * currently hovered.
 */
namespace GuiLib
{
    public interface ITooltipable
    {
        bool GetInteractable();

        bool GetOver();
    }
}
