/*
 * Button contract adding a per-frame update, caption text with a fit-to-width variant that starts
 * from a given size, interactability and a highlighted sprite.
 */
using UnityEngine;

namespace GuiLib
{
    public interface IButtonGui : IClickableGui
    {
        void OnUpdate(float elapse);

        void SetText(string text);

        void SetTextFitWidth(string text, int startSize);

        void SetInteractable(bool interactable);

        void SetSpriteHighlighted(Sprite sprite);
    }
}
