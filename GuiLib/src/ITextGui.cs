/*
 * Text element contract: set text (fit-to-width and fit-to-height variants start from a given font
 * size), read the font and preferred width, and set the color.
 */
using UnityEngine;

namespace GuiLib
{
    public interface ITextGui : IGameObjectGui
    {
        void SetText(string text);

        void SetTextFitWidth(string text, int startSize);

        void SetTextFitHeight(string text, int startSize);

        Font GetFont();

        float GetPreferredWidth();

        void SetColor(Color color);
    }
}
