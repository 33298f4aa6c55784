/*
 * Wraps an int in a reference type ordered by its Value, for generic code that needs
 * IComparable<T>.
 */
using System;

namespace UtilsLib
{
    public class Int : IComparable<Int>
    {
        public readonly int Value;
        
        public Int(int value)
        {
            Value = value;
        }

        public int CompareTo(Int other)
        {
            return Value.CompareTo(other.Value);
        }
    }
}
