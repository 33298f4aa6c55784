/*
 * Callback contract notified when a drag starts and when it ends.
 */
namespace GuiLib
{
    public interface IDragListener
    {
        void OnStartDrag();
        void OnEndDrag();
    }
}
