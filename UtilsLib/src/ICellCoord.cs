/*
 * Contract for a grid coordinate that exposes its column and row and builds new coordinates from a
 * column and a row.
 */
namespace UtilsLib
{
    public interface ICellCoord<out T>
    {
        T Create(int column, int row);
        int GetColumn();
        int GetRow();
    }
}
