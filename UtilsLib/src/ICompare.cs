/*
 * Contract for a value that compares itself with another value of the same type and reports a
 * CompareResult.
 */
namespace UtilsLib
{
    public interface ICompare<T>
    {
        CompareResult Compare(T other);
    }
}
