/*
 * Assigns a font and size to a Text component from inspector settings. The fonts are static and
 * loaded on first use, so every instance shares one loaded copy of each. Init runs once per
 * instance, from Start or earlier by a direct call. SetSize can change the size before or after
 * Init.
 */
using InterfacesLib;
using UnityEngine;
using UnityEngine.UI;

namespace GuiLib
{
    public enum FontType
    {
        Number,
        TextAuto,
        TextSmall,
        TextMedium
    }
    public class FontControllerMono : MonoBehaviour
    {
        static Font FontSmall;
        static Font FontMedium;
        private static Font FontNumber;
        public FontType FontType;
        public int Size;
        Text Text;
        bool Inited;

        void Start()
        {
            Init();
        }

        /// <summary>
        /// The Inited guard makes repeated calls harmless, so a caller can run Init before Start
        /// without Start overwriting a later SetSize.
        /// </summary>
        public void Init()
        {
            if (!Inited)
            {
                Text = RenderHelper.GetComponentRelyable<Text>(this.gameObject);
                Text.font = GetFont();
                Text.fontSize = Size;
                Inited = true;
            }
        }

        Font GetFont()
        {
            switch (FontType)
            {
                case FontType.TextAuto:
                    return GetAuto();
                case FontType.TextSmall:
                    return GetSmall();
                case FontType.TextMedium:
                    return GetMedium();
                case FontType.Number:
                    return GetNumber();
                default:
                    // An unknown value logs the object's path and font type, then falls back to
                    // the automatic choice.
                    Debug.LogError(GetPath(this.gameObject) + " - " + FontType);
                    return GetAuto();
            }
        }

        private Font GetNumber()
        {
            if (FontNumber == null)
            {
                FontNumber = RenderHelper.LoadFont(@"Font/Lato-Black-numbers");
            }
            return FontNumber;
        }

        /// <summary>
        /// Sizes above 45 use the medium font: a size of 46 gives medium and 45 gives small.
        /// </summary>
        Font GetAuto()
        {
            if (Size > 45)
            {
                return GetMedium();
            }
            return GetSmall();
        }
        Font GetSmall()
        {
            if (FontSmall == null)
            {
                FontSmall = RenderHelper.LoadFont(@"Font/Tm14Font-small");
            }

            return FontSmall;
        }

        Font GetMedium()
        {
            if (FontMedium == null)
            {
                FontMedium = RenderHelper.LoadFont(@"Font/Tm14Font-medium");
            }
            return FontMedium;
        }
        public void SetSize(int size)
        {
            this.Size = size;
            // Fetches Text itself when called before Init, so the size still applies.
            if (Text == null)
            {
                Text = RenderHelper.GetComponentRelyable<Text>(this.gameObject);
            }
            Text.fontSize = size;
        }

        /// <summary>
        /// Walks up the parents recursively and builds a path such as Canvas-&gt;Panel-&gt;Label.
        /// </summary>
        public static string GetPath(GameObject gameObject)
        {
            if (gameObject.transform.parent == null)
            {
                return gameObject.name;
            }
            return GetPath(gameObject.transform.parent.gameObject) + "->" + gameObject.name;
        }
    }
}
