/*
 * The four outcomes a comparison can report: less, equal, greater, or undefined.
 */
namespace UtilsLib
{
    public enum CompareResult
    {
        Less = 0,
        Equal = 1,
        Greater = 2,
        Undef = 3
    }
}
