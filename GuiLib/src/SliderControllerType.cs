/*
 * Slider orientation passed to IStateMachineGf.CreateSliderGui.
 */
namespace GuiLib
{
    public enum SliderControllerType
    {
        Horisontal,
        Vertical
    }
}
