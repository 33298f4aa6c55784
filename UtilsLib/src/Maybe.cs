/*
 * Represents an optional value as a serializable struct. Nothing() makes an empty one, and the
 * constructor or the Value setter makes a filled one. Reading Value from an empty one throws.
 */
using System;

namespace UtilsLib
{
    [Serializable]
    public struct Maybe<T>
    {
        /// <summary>
        /// default(Maybe&lt;T&gt;) has this field false, so it counts as holding default(T) rather
        /// than being empty.
        /// </summary>
        private bool IsNothingProp;
        private T ValueProp;

        /// <summary>
        /// The argument is ignored; this constructor always builds the empty case.
        /// </summary>
        private Maybe(bool a)
        {
            IsNothingProp = true;
            ValueProp = default(T);
        }

        public Maybe(T value)
        {
            ValueProp = value;
            IsNothingProp = false;
        }

        public T Value
        {
            get
            {
                if(IsNothingProp)
                    throw new Exception("Try to get null index");
                return ValueProp;
            }
            set
            {
                IsNothingProp = false;
                ValueProp = value;
            }
        }

        public bool IsNothing
        {
            get { return IsNothingProp; }
        }

        public bool IsJust
        {
            get { return !IsNothingProp; }
        }

        public static Maybe<T> Nothing()
        {
            return new Maybe<T>(false);
        }

        /// <summary>
        /// Keeps the old value stored, but reads of Value throw until it is set again. Because this
        /// is a struct, calling it on a copy leaves the original unchanged.
        /// </summary>
        public void SetToNull()
        {
            IsNothingProp = true;
        }
    }
}
