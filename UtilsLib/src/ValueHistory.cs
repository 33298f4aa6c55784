/*
 * Pairs a recorded value with the elapsed time stored with it.
 */
namespace UtilsLib
{
    public struct ValueHistory<T>
    {
        public T Value;
        public float Elapse;
    }
}
