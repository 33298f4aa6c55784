/*
 * One-dimensional array addressed by Index1 values of a SetInfo1 range and backed by a zero-based
 * TValue[] of length Count. Every access converts the index with SetInfo.GetInternalIndex, which
 * subtracts StartIndex and throws outside the range. Because this struct holds an array reference,
 * copies of an Array1 share the same storage, and a Set through one copy is seen by all.
 */
using JetBrains.Annotations;
using System.Collections;
using System.Collections.Generic;

namespace CategoryTheoryLib
{
	public struct Array1<TSetInfo, TValue>: IArray<Index1<TSetInfo>, TValue>, IEnumerable<TValue>
        where TSetInfo : SetInfo1<TSetInfo>
    {
		public readonly TSetInfo SetInfo;
		private readonly TValue[] Array;
		
        public Array1(TSetInfo setInfo) {
            SetInfo = setInfo;
            Array = new TValue[SetInfo.Count];
		}

		/// <summary>
		/// Uses the given array as storage without copying it or checking its length against
		/// SetInfo.Count.
		/// </summary>
		public Array1(TSetInfo setInfo, TValue[] array) {
			SetInfo = setInfo;
			Array = array;
		}

        public TValue this[Index1<TSetInfo> key]
        {
            get
            {
                return Get(key);
            }
            set
            {
                Set(key, value);
            }
        }

        [Pure]
		public TValue Get(Index1<TSetInfo> index1) {
            return Array[SetInfo.GetInternalIndex(index1)];
        }

		public void Set(Index1<TSetInfo> index1, TValue value) {
			Array[SetInfo.GetInternalIndex(index1)] = value;
		}

        public IEnumerable<Index1<TSetInfo>> TraverseIndex()
        {
			// Indices come from the set itself, from StartIndex upward.
			return SetInfo;
        }

        public IEnumerator<TValue> GetEnumerator()
        {
			foreach (Index1<TSetInfo> index in SetInfo) {
				yield return Get(index);
			}
        }



        IEnumerator IEnumerable.GetEnumerator()
        {
			return GetEnumerator();
        }
    }
}
