/*
 * Describes a two-dimensional index set as the product of two one-dimensional ranges, each held in
 * a SimpleSetInfo1 with its own count and start, and provides range checks, row-by-row enumeration
 * and random picks. Alongside it sit interfaces for indexed arrays and for maps between index sets
 * in both directions.
 */
using UtilsLib;
using System.Collections;
using System.Collections.Generic;

namespace CategoryTheoryLib
{
    public interface IArray<TIndex, TValue>
    {
        TValue Get(TIndex index1);
        void Set(TIndex index1, TValue value);
        IEnumerable<TIndex> TraverseIndex();
    }

    /// <summary>
    /// TSelf names the concrete set type, so each Index2 this set produces carries that type as its
    /// type argument, and indices of different sets have different types.
    /// </summary>
    public class SetInfo2<TSelf> : IEnumerable<Index2<TSelf>> where TSelf : SetInfo2<TSelf>
    {
        public readonly SimpleSetInfo1 Info1;
        public readonly SimpleSetInfo1 Info2;

        public SetInfo2(int count1, int count2,
            int startIndex1 = 0, int startIndex2 = 0)
        {
            this.Info1 = new SimpleSetInfo1(count1, startIndex1);
            this.Info2 = new SimpleSetInfo1(count2, startIndex2);
        }

        /// <summary>
        /// RowCount and Count1 both read Info1.Count, and ColumnCount and Count2 both read
        /// Info2.Count.
        /// </summary>
        public int RowCount
        {
            get { return Info1.Count; }
        }

        public int ColumnCount
        {
            get { return Info2.Count; }
        }

        public int Count1 { get { return Info1.Count; } }
        public int Count2 { get { return Info2.Count; } }

        public int StartIndex1 { get { return Info1.StartIndex; } }
        public int StartIndex2 { get { return Info2.StartIndex; } }

        public Maybe<Index2<TSelf>> GetIndexNullable()
        {
            return Maybe<Index2<TSelf>>.Nothing();
        }

        public bool InRange(Index2<TSelf> index)
        {
            return Info1.InRange(index.Value1) && Info2.InRange(index.Value2);
        }

        public IEnumerator<Index2<TSelf>> GetEnumerator()
        {
            // Info1 is the outer loop, so every Info2 index is produced for one Info1 index before
            // moving to the next, and each pair of values is rewrapped as an Index2 of TSelf.
            foreach(Index1<SimpleSetInfo1> i1 in Info1)
            foreach(Index1<SimpleSetInfo1> i2 in Info2)
            {
                yield return new Index2<TSelf>(i1.Value, i2.Value);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public Index2<TSelf> GetRandom(System.Random random)
        {
            // Random.Next excludes its upper bound, so with a StartIndex1 of 2 and a Count1 of 3
            // the first value is 2, 3 or 4.
            return new Index2<TSelf>(
                random.Next(StartIndex1,StartIndex1 + Count1),
                random.Next(StartIndex2,StartIndex2 + Count2));
        }
    }
    


    public class SimpleSetInfo1 : SetInfo1<SimpleSetInfo1>
    {
        public SimpleSetInfo1(int count, int startIndex=0) : base(count, startIndex)
        {
        }
    }

    public interface IBijection1<TSetInfo1, TSetInfo2> 
        where TSetInfo1 : SetInfo1<TSetInfo1>
        where TSetInfo2 : SetInfo1<TSetInfo2>
    {
        TSetInfo1 SetInfo1 { get; }
        TSetInfo2 SetInfo2 { get; }
        Array1<TSetInfo1, Index1<TSetInfo2>> FrontMap { get; }
        Array1<TSetInfo2, Index1<TSetInfo1>> BackMap { get; }

    }

    public interface IBijection<TIndex1, TIndex2> 
    {
        TIndex2 MapFront(TIndex1 i);
        TIndex1 MapBack(TIndex2 i);
    }
}
