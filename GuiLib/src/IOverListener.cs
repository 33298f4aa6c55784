/*
 * Callback contract notified when hovering over an element starts and when it ends.
 */
namespace GuiLib
{
    public interface IOverListener
    {
        void OnStartOver();
        void OnEndOver();
    }
}
