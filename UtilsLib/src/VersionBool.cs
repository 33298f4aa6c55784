/*
 * Tracks a bool's previous and current value, so callers can detect transitions after each Set.
 * The first Set always reports Changed, even if the value has not changed.
 */
namespace UtilsLib
{
    public struct VersionBool
    {
        public bool PrevValue;
        public bool CurrnetValue;
        public bool Inited;
        public VersionBool(bool value)
        {
            Inited = false;
            PrevValue = value;
            CurrnetValue = value;
            Changed = false;
        }
        public bool Changed
        {
            get; private set;
        }
        public void Set(bool value)
        {
            PrevValue = CurrnetValue;
            CurrnetValue = value;

            // The !Inited term makes the first Set count as a change, so initial state is handled
            // like an update.
            Changed = CurrnetValue != PrevValue || !Inited;
            Inited = true;
        }

        /// <summary>
        /// A struct built with new VersionBool(true) and then given Set(true) reports Changed but
        /// not BecomeTrue, because PrevValue is already true. A default struct given Set(true)
        /// reports both.
        /// </summary>
        public bool BecomeTrue()
        {
            return CurrnetValue && !PrevValue && Changed;
        }

        public bool BecomeFalse()
        {
            return !CurrnetValue && PrevValue && Changed;
        }
    }
}
