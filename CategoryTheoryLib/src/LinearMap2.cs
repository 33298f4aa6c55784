/*
 * Two-dimensional coordinate spaces that serve as type tags for XVector2: one for the real screen
 * and one for the virtual screen. RealToVirtualMap converts vectors between them by uniform
 * scaling. The space classes only hold a width and height, and the map does not read them.
 */
using UnityEngine;

namespace CategoryTheoryLib 
{
    public class LinearSpace2
    {
        public readonly float Width;
        public readonly float Height;

        public LinearSpace2(float width, float height) {
            Width = width;
            Height = height;
        }
    }

    public class RealScreenSpace : LinearSpace2
    {
        public RealScreenSpace(float width, float height) : base(width, height){

        }
    }

    public class VirtualScreenSpace : LinearSpace2
    {
        public VirtualScreenSpace(float width, float height) : base(width, height){
            
        }
    }

    public class RealToVirtualMap : IBilinearMap2<RealScreenSpace, VirtualScreenSpace>, ILinearMap2<RealScreenSpace, VirtualScreenSpace>
    {
        /// <summary>
        /// Map multiplies by this factor, and BackMap uses its reciprocal, computed once in the
        /// constructor. With factor 2, real (100, 50) maps to virtual (200, 100) and back to (100,
        /// 50). A factor of 0 gives an infinite reciprocal under float division rather than an
        /// exception.
        /// </summary>
        public readonly float RealToVirtualFactor;
        public readonly float VirtualtoRealFactor;

        public RealToVirtualMap(float realToVirtualFactor) {
            RealToVirtualFactor = realToVirtualFactor;
            VirtualtoRealFactor = 1 / realToVirtualFactor;
        }        
        public XVector2<VirtualScreenSpace> Map(XVector2<RealScreenSpace> value)
        {
            return new XVector2<VirtualScreenSpace>(value.Vector2 * RealToVirtualFactor);
        }
        public XVector2<RealScreenSpace> BackMap(XVector2<VirtualScreenSpace> value)
        {
            return new XVector2<RealScreenSpace>(value.Vector2 * VirtualtoRealFactor);
        }
    }
}
