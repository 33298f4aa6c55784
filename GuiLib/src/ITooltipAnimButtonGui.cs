/*
 * Combines IAnimButtonGui and ITooltipButtonGui and declares a show animation.
 */
namespace GuiLib
{
    public interface ITooltipAnimButtonGui : IAnimButtonGui, ITooltipButtonGui
    {
        void PlayAnimationShow();
    }
}
