/*
 * Two-dimensional array addressed by Index2 and backed by a rectangular TValue[Count1, Count2].
 * Value1 of the index is converted by SetInfo.Info1.GetInternalIndex and Value2 by
 * SetInfo.Info2.GetInternalIndex, so each coordinate is translated by its own set. As with Array1,
 * copies of this struct share the same underlying array.
 */
using JetBrains.Annotations;
using System.Collections;
using System.Collections.Generic;
using UtilsLib;

namespace CategoryTheoryLib
{
	public struct Array2<TSetInfo, TValue>:  IArray<Index2<TSetInfo>, TValue>, IEnumerable<TValue>
        where TSetInfo : SetInfo2<TSetInfo>{

		public readonly TSetInfo SetInfo;
		private readonly TValue[,] Array;
		
        public Array2(TSetInfo setInfo) {
            SetInfo = setInfo;
            // The first dimension is sized by Count1 and the second by Count2, matching the
            // Info1/Info2 split used in Get and Set.
            Array = new TValue[SetInfo.Count1, SetInfo.Count2];
		}

        public TValue this[Index2<TSetInfo> key]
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
		public TValue Get(Index2<TSetInfo> index1) {
            return Array[
                SetInfo.Info1.GetInternalIndex(index1.Value1),
                SetInfo.Info2.GetInternalIndex(index1.Value2)
            ];
        }

		public void Set(Index2<TSetInfo> index1, TValue value) {
			Array[
                SetInfo.Info1.GetInternalIndex(index1.Value1),
                SetInfo.Info2.GetInternalIndex(index1.Value2)
            ] = value;
		}

        [Pure]
        public IEnumerable<Index2<TSetInfo>> TraverseIndex()
        {
			return SetInfo;
        }

        /// <summary>
        /// Delegates to the set, so callers can test an index, such as a result of TraverseNear,
        /// before using it with Get.
        /// </summary>
        public bool InRange(Index2<TSetInfo> index)
        {
			return SetInfo.InRange(index);
        }

        public IEnumerator<TValue> GetEnumerator()
        {
			foreach (Index2<TSetInfo> index in TraverseIndex()) {
				yield return Get(index);
			}
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
			return GetEnumerator();
        }
	}
}
