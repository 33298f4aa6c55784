/*
 * Holds the global real and virtual screen spaces and the real-to-virtual map, which Init always
 * rebuilds together. The static constructor runs Init with the current Screen size on first use,
 * and calling Init again recomputes all three from new dimensions. The virtual size is the real
 * size multiplied by GuiHelper's scale factor. Mouse positions are read in real space and
 * converted through the map.
 */
using CategoryTheoryLib;
using UnityEngine;

namespace GuiLib
{
    public static class LinearSpaceHelper
    {
        public static RealScreenSpace RealScreenSpace;
        public static VirtualScreenSpace VirtualScreenSpace;
        public static RealToVirtualMap RealToVirtualMap;

        static LinearSpaceHelper()
        {
            Init(Screen.width, Screen.height);
        }

        public static void Init(int width, int height)
        {
            RealScreenSpace = new RealScreenSpace(width, height);
            float realToVirtualScaleFactor = GuiHelper.GetRealToVirtualScaleFactor(width, height);
            RealToVirtualMap = new RealToVirtualMap(realToVirtualScaleFactor);
            // For example, a 1920x1080 screen with a factor of 0.5 gives a 960x540 virtual space.
            VirtualScreenSpace = new VirtualScreenSpace(width * realToVirtualScaleFactor, height * realToVirtualScaleFactor);
        }

        public static XVectorDelta2<VirtualScreenSpace> GetSize(this Sprite sprite)
        {
            // Uses the sprite rect's pixel size directly as virtual units, with no scale factor
            // applied.
            return new XVectorDelta2<VirtualScreenSpace>(sprite.rect.width, sprite.rect.height);
        }

        public static XVector2<RealScreenSpace> GetMouseRealPosition()
        {
            return new XVector2<RealScreenSpace>(Input.mousePosition);
        }

        public static XVector2<VirtualScreenSpace> GetMouseVirtualPosition()
        {
            return RealToVirtualMap.Map(GetMouseRealPosition());
        }
    }
}
