/*
 * A rigid 2D transform: a position plus a rotation angle. Shift moves along the transform's own
 * rotated axes, and Mult(Trans) applies a child transform inside this one. Mult(Vec) maps a local
 * point into the outer frame by rotating it and then translating it. Div undoes a trailing Mult,
 * so a.Mult(b).Div(b) gives back a, and Back gives the inverse transform.
 */
namespace UtilsLib
{
    public struct Trans
    {
        public readonly Vec Position;
        public readonly double Rotation;



        public Trans(Vec position, double rotation)
        {
            Position = position;
            Rotation = rotation;
        }

        public static Trans Identity
        {
            get
            {
                return new(Vec.Zero, 0);
            }
        }

        public Trans Shift(Vec shift)
        {
            return new(Position.Plus(shift.Rotate(Rotation)), Rotation);
        }

        public Trans Rotate(double rotation)
        {
            return new(Position, Rotation + rotation);
        }


        /// <summary>
        /// With this at (1,0) rotated π/2 and a child at (1,0) with no rotation, the child offset
        /// rotates to (0,1), giving position (1,1) and rotation π/2.
        /// </summary>
        public Trans Mult(Trans trans)
        {
            return this.Shift(trans.Position).Rotate(trans.Rotation);
        }

        /// <summary>
        /// Removes the child rotation first, then steps back along the child offset in the
        /// remaining frame; this mirrors Mult step by step in reverse order.
        /// </summary>
        public Trans Div(Trans trans)
        {
            var imp = this.Rotate(-trans.Rotation);
            return imp.Shift(trans.Position.Back());
        }

        public Vec Mult(Vec vec)
        {
            return vec.Rotate(Rotation).Plus(Position);
        }

        /// <summary>
        /// For position P and rotation r, this gives rotation -r and position -P rotated by -r, so
        /// this.Mult(Back()) is the identity.
        /// </summary>
        public Trans Back()
        {
            return Identity.Div(this);
        }
    }
}
