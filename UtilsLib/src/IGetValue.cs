/*
 * Contract for any source that yields its current value of type T on request.
 */
namespace UtilsLib
{
    public interface IGetValue<T>
    {
        T Get();
    }
}
