/*
 * Contract for a GUI element with show and hide animations, plus hidden and idle state queries.
 */
namespace GuiLib
{
    public interface IAnimGameObjectGui : IGameObjectGui
    {
        void PlayAnimationShow();

        void PlayAnimationHide();

        bool IsHidden();

        bool IsIdle();
    }
}
