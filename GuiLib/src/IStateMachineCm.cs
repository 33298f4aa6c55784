/*
 * Contract with a custom-cursor flag and notifications for when hovering over a button starts and
 * ends.
 */
namespace GuiLib
{
    public interface IStateMachineCm
    {
        bool UseCustomCursor { get; set; }

        void OnButtonStartOver(IButtonGui buttonGui);

        void OnButtonEndOver(IButtonGui buttonGui);
    }
}
