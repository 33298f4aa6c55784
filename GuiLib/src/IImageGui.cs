/*
 * Image element contract: sprite, tint color, fill amount, and a white tint with a given alpha.
 */
using UnityEngine;

namespace GuiLib
{
    public interface IImageGui : IGameObjectGui
    {
        void SetSprite(Sprite sprite);

        void SetColor(Color color);

        void SetFillAmount(float fillAmount);
        void SetWhiteColor(float alpha);
    }
}
