/*
 * Fraction stored as an integer numerator and denominator, with no reduction, that compares itself
 * with another fraction.
 */
namespace UtilsLib
{
    public struct RationalNumber : ICompare<RationalNumber>
    {
        public readonly int Numerator;
        public readonly int Denominator;


        public RationalNumber(int numerator, int denominator)
        {
            Numerator = numerator;
            Denominator = denominator;
        }

        /// <summary>
        /// Cross-multiplies: 1/2 against 2/3 compares 1*3 with 2*2. The order holds only when both
        /// denominators are positive.
        /// </summary>
        public CompareResult Compare(RationalNumber other)
        {
            return CompareHelper.CompareInt(Numerator * other.Denominator, other.Numerator * Denominator);
        }
    }
}
