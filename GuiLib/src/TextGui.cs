/*
 * Wraps a UI Text component with version-checked text and color. The fit methods shrink a
 * FontControllerMono-driven font size until the text's preferred width or height fits the rect.
 * For measuring, they temporarily enlarge the rect along the other measured axis and restore the
 * saved size afterwards. Font sizes start at the given size and drop by 3, and the search throws
 * once the next size would fall below 10.
 */
using System;
using System.Collections.Generic;
using CategoryTheoryLib;
using UnityEngine;
using UnityEngine.UI;
using UtilsLib;

namespace GuiLib
{
    internal class TextGui : GameObjectGui, ITextGui
    {
        private readonly Text TextComponent;

        public TextGui(GameObject gameObject)
            : base(gameObject)
        {
            TextComponent = gameObject.GetComponent<Text>();
        }

        /// <summary>
        /// Height and Width return the same preferred sizes as GetPreferredHeight and
        /// GetPreferredWidth.
        /// </summary>
        public float Height
        {
            get { return TextComponent.preferredHeight; }
        }

        public float Width
        {
            get { return TextComponent.preferredWidth; }
        }

        private VersionValue<string> TextVersion;

        /// <summary>
        /// The Text component is written only when TextVersion reports a change.
        /// </summary>
        public void SetText(string text)
        {
            TextVersion.Set(text);
            if (TextVersion.Changed)
            {
                TextComponent.text = text;
            }
        }

        public void SetFondStyle(FontStyle fontStyle)
        {
            TextComponent.fontStyle = fontStyle;
        }

        private VersionColor ColorVersion;

        public void SetColor(Color color)
        {
            ColorVersion.Set(color);
            if (ColorVersion.Changed)
            {
                TextComponent.color = color;
            }
        }

        public Color GetColor()
        {
            return TextComponent.color;
        }

        public float GetPreferredWidth()
        {
            return TextComponent.preferredWidth;
        }

        public float GetPreferredHeight()
        {
            return TextComponent.preferredHeight;
        }

        public Font GetFont()
        {
            return TextComponent.font;
        }

        /// <summary>
        /// The size goes through the FontControllerMono component rather than the Text component
        /// directly.
        /// </summary>
        public void SetFontSize(int size)
        {
            var fontController = RenderHelper.GetComponentRelyable<FontControllerMono>(GameObject);
            fontController.SetSize(size);
        }

        /// <summary>
        /// Width is enlarged tenfold during measurement and restored afterwards. Example: startSize
        /// 20 tries 20, 17, 14 and 11, and throws if 11 is still wider than the rect.
        /// </summary>
        public void SetTextFitWidth(string text, int startSize)
        {
            var fontController = RenderHelper.GetComponentRelyable<FontControllerMono>(GameObject);
            var size = GetVirtualSize2();
            var width = size.X;
            fontController.Init();
            SetSize(new XVectorDelta2<VirtualScreenSpace>(width * 10, size.Y));

            foreach (var fontSize in TraversePosibleFontSize(startSize))
            {
                SetFontSize(fontSize);
                TextComponent.text = text;
                var boundedWidth = GetPreferredWidth();

                if (boundedWidth <= width)
                {
                    break;
                }
            }

            SetSize(size);
        }

        public void SetTextFitHeight(string text, int startSize)
        {
            var fontController = RenderHelper.GetComponentRelyable<FontControllerMono>(GameObject);
            var size = GetVirtualSize2();
            var height = size.Y;
            fontController.Init();
            // Height is enlarged fiftyfold while measuring, and a size is accepted only when the
            // preferred height is within 99% of the original height.
            SetSize(new XVectorDelta2<VirtualScreenSpace>(size.X, height * 50));

            foreach (var fontSize in TraversePosibleFontSize(startSize))
            {
                SetFontSize(fontSize);
                TextComponent.text = text;
                var boundedHeight = GetPreferredHeight();

                if (boundedHeight <= height * 0.99f)
                {
                    break;
                }
            }

            SetSize(size);
        }

        /// <summary>
        /// The start size is always yielded first, even below 10; the exception comes only when the
        /// next size is requested and has dropped below 10. Example: 9 yields 9, then throws at 6.
        /// </summary>
        private static IEnumerable<int> TraversePosibleFontSize(int startSize)
        {
            while (true)
            {
                yield return startSize;
                startSize -= 3;

                if (startSize < 10)
                {
                    throw new Exception("TraversePosibleFontSize: startSize < 10");
                }
            }
        }
    }
}
