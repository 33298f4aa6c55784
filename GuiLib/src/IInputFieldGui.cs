/*
 * Text input contract whose Changed flag stays set until the caller clears it with ResetChanged.
 */
namespace GuiLib
{
    public interface IInputFieldGui : IGameObjectGui
    {
        bool Changed { get; }
        string Text { get; set; }
        void OnUpdate();
        void SetDefaultText(string text);

        void ResetChanged();
        void SetFocus(string text);
    }
}
