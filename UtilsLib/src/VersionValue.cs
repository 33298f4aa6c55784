/*
 * Tracks a value's previous and current state, comparing them with Equals so callers can tell
 * whether a Set changed anything. The first Set after construction or Reset always reports
 * Changed.
 */
namespace UtilsLib
{
    public struct VersionValue<T>
    {
        public T PrevValue;
        public T CurrnetValue;
        public bool Inited;
        public VersionValue(T value)
        {
            PrevValue = value;
            CurrnetValue = value;
            Inited = false;
            Changed = false;
        }
        public bool Changed
        {
            get; private set;
        }
        public void Set(T value)
        {
            PrevValue = CurrnetValue;
            CurrnetValue = value;

            // Equals is called on the new value, so setting a null reference throws a
            // NullReferenceException.
            Changed = !CurrnetValue.Equals(PrevValue) || !Inited;
            Inited = true;
        }
        /// <summary>
        /// Only clears Inited, so the next Set reports Changed whatever its value.
        /// </summary>
        public void Reset()
        {
            Inited = false;
        }
    }
}
