/*
 * Converts between real screen pixels and a 2560 by 1706 virtual space. Screens narrower than the
 * virtual aspect are scaled by height, and wider ones by width. The two scale factors are
 * reciprocals of each other.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GuiLib
{
    public static class GuiHelper
    {   
        public const int DefaultWidth = 2560;
        public const int DefaultHeight = 1706;
        /// <summary>
        /// Equals DefaultWidth divided by DefaultHeight.
        /// </summary>
        public const float DefaultAspect = 1.5005862f;

        public static Vector2 Vector3ToRealPosition(this Vector3 position,Camera camera)
        {
            return camera.WorldToScreenPoint(position);            
        }
        public static Vector2 RealPositionToVirtualPosition(this Vector2 position)
        {
            return position * GetRealToVirtualScaleFactor();
        }

        public static Vector2 VirtualPositionToRealPosition(this Vector2 position)
        {
            return position * GetVirtualToRealScaleFactor();
        }

        public static Vector2 GetMouseRealPosition()
        {
            return Input.mousePosition;
        }
        public static Vector2 GetMouseVirtualPosition()
        {
            throw new System.Exception();
        }

        /// <summary>
        /// Example: 1920x1080 has aspect 1.78, which is wider than 1.5006, so the factor is
        /// 2560/1920 = 1.333; 1024x768 has aspect 1.33, so the factor is 1706/768 ≈ 2.221.
        /// </summary>
        public static float GetRealToVirtualScaleFactor(int width,int height)
        {
            var aspect = (float)width / height;
            if (aspect < DefaultAspect)
            {
                return DefaultHeight / (float)height;
            }
            return DefaultWidth / (float)width;
        }

        public static float GetRealToVirtualScaleFactor()
        {
            return GetRealToVirtualScaleFactor(Screen.width, Screen.height);
        }

        /// <summary>
        /// Uses the same aspect test as GetRealToVirtualScaleFactor, so the two factors multiply to
        /// 1 for a given screen.
        /// </summary>
        public static float GetVirtualToRealScaleFactor()
        {
            var aspect = (float)Screen.width / Screen.height;
            if (aspect < DefaultAspect)
            {
                return Screen.height / (float)DefaultHeight;
            }
            return Screen.width / (float)DefaultWidth;
        }

        public static void SetSprite(this IGameObjectGui gameObjectGui,Sprite sprite)
        {
            gameObjectGui.GameObject.GetComponentRelyable<Image>().sprite = sprite;
        }
    }
}
