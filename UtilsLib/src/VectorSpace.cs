/*
 * Abstract vector space over T. Subclasses supply Zero, Plus and scalar Mult, and Minus, Div and
 * Inverse are built from those. Generic code can therefore handle floats and vectors alike, as the
 * HistoryQueue instances built with a vector space do.
 */
namespace UtilsLib
{
    public abstract class VectorSpace<T>
    {
        public abstract T Zero();
        public abstract T Plus(T value1, T value2);
        public abstract T Mult(T value1, float a);
        public T Minus(T value1, T value2)
        {
            return this.Plus(value1, Inverse(value2));
        }

        /// <summary>
        /// Passes 1 / a to Mult, so an a of zero gives an infinite scale factor.
        /// </summary>
        public T Div(T value, float a)
        {
            return this.Mult(value, 1.0f / a);
        }

        public T Inverse(T value)
        {
            return this.Mult(value, -1.0f);
        }
    }

    public class VecVectorSpace : VectorSpace<Vec>
    {
        public override Vec Zero()
        {
            return Vec.Zero;
        }

        public override Vec Plus(Vec value1, Vec value2)
        {
            return value1.Plus(value2);
        }

        public override Vec Mult(Vec value1, float a)
        {
            return value1.Mult(a);
        }
    }

}
