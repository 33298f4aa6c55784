/*
 * Describes a contiguous range of integer indices, StartIndex through StartIndex + Count − 1, and
 * enumerates it as Index1 values tagged with the subclass type. Arrays built on it call
 * GetInternalIndex to turn an index into a zero-based slot, which throws outside the range, while
 * InRange makes the same test without throwing. Mod wraps an index by the range length through
 * Helper.Mod, and GetRandom picks an index at random.
 */
using JetBrains.Annotations;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UtilsLib;

namespace CategoryTheoryLib
{
	public abstract class SetInfo1<TSelf> : IEnumerable<Index1<TSelf>> {
        public readonly int Count;
        public readonly int StartIndex;

        protected SetInfo1(int count, int startIndex = 0) {
            Count = count;
            StartIndex = startIndex;
        }

		public Index1<TSelf> MinIndex
        {
            get
            {
				return new Index1<TSelf>(StartIndex);
            }
        }

        /// <summary>
        /// With StartIndex 1 and Count 3 this is 3; with Count 0 it is StartIndex − 1, one below
        /// MinIndex.
        /// </summary>
        public Index1<TSelf> MaxIndex
        {
            get
            {
                return new Index1<TSelf>(StartIndex + Count - 1);
            }
        }

		public Index1<TSelf> FromInternalIndex(int internalIndex) {
            return new Index1<TSelf>(StartIndex + internalIndex);
        }

        public int GetInternalIndex(Index1<TSelf> index) {
            return GetInternalIndex(index.Value);
        }

        /// <summary>
        /// With StartIndex 1 and Count 3, value 3 gives slot 2, value 4 throws the upper-bound
        /// exception and value 0 throws the lower-bound one.
        /// </summary>
        public int GetInternalIndex(int indexValue) {
            var index2 = indexValue - StartIndex;
            if (index2 < 0) {
                throw new Exception(string.Format("Given index less than zero. value = {0}", index2));
            }
            if (index2 >= Count) {
                throw new Exception(string.Format("Given index more than array length. value = {0}, length = {1}", index2, Count));
            }
            return index2;
        }

        public bool InRange(Index1<TSelf> index) {
            return InRange(index.Value);
        }

        public bool InRange(int indexValue) {
            var index2 = indexValue - StartIndex;
			return index2 >= 0 && index2 < Count;
        }

        public IEnumerator<Index1<TSelf>> GetEnumerator()
        {
			// Enumerable.Range throws for a negative Count; a Count of zero yields nothing.
			foreach (int index in Enumerable.Range(StartIndex, Count)) {
				yield return new Index1<TSelf>(index);
			}
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
			return GetEnumerator();
        }

        public Index1<TSelf> Mod(Index1<TSelf> index) {
            return new Index1<TSelf>(StartIndex + Helper.Mod(index.Value - StartIndex, Count));
        }

        public IndexDelta1<TSelf> GetPeriod() {
            return new IndexDelta1<TSelf>(Count);
        }

        /// <summary>
        /// Random.Next excludes its upper bound, so every index from StartIndex to MaxIndex can be
        /// returned.
        /// </summary>
        public Index1<TSelf> GetRandom(Random random) {
            return new Index1<TSelf>(random.Next(StartIndex, StartIndex + Count));
        }
    }
}
