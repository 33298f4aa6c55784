/*
 * Adds Image control to the GameObject wrapper. Color and fill amount are version-checked before
 * being written to the Image, while sprites are always assigned.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using UtilsLib;

namespace GuiLib
{
    internal class ImageGui : GameObjectGui, IImageGui
    {
        private readonly Image ImageComponent;

        public ImageGui([NotNull] GameObject gameObject)
            : base(gameObject)
        {
            ImageComponent = GameObject.GetComponent<Image>();
        }

        /// <summary>
        /// GameObject.Find searches by name among active objects only.
        /// </summary>
        public static ImageGui Find([NotNull] string gameObjectName)
        {
            return new ImageGui(GameObject.Find(gameObjectName));
        }

        private VersionColor ColorVersion;

        /// <summary>
        /// The Image color is written only when ColorVersion reports a change.
        /// </summary>
        public void SetColor(Color color)
        {
            ColorVersion.Set(color);
            if (ColorVersion.Changed)
            {
                ImageComponent.color = color;
            }
        }

        public void SetWhiteColor(float alpha)
        {
            SetColor(RenderHelper.WhiteColor(alpha));
        }

        /// <summary>
        /// No version check: the sprite is assigned on every call.
        /// </summary>
        public void SetSprite(Sprite sprite)
        {
            ImageComponent.sprite = sprite;
        }

        private VersionFloat01 FillAmountVersion;

        public void SetFillAmount(float fillAmount)
        {
            FillAmountVersion.Set(fillAmount);
            if (FillAmountVersion.Changed)
            {
                ImageComponent.fillAmount = fillAmount;
            }
        }
    }
}
