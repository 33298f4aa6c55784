/*
 * Mutable box holding a value with an explicit IsNull flag, which value types can use too.
 */
namespace UtilsLib
{
    public class Ref<T>
    {
        public T Value;
        public bool IsNull;

        public Ref()
        {
            IsNull = true;
        }

        public Ref(T value)
        {
            Value = value;
            IsNull = false;
        }
    }
}
