/*
 * Extension helpers that work on any IArray through its Get, Set and TraverseIndex members. They
 * swap, search, sort, copy and shuffle elements, compose arrays, permute arrays through
 * bijections, and give neighbour offsets for two-dimensional indices. Most helpers walk the
 * indices from TraverseIndex and read or write one element at a time, so they visit elements in
 * whatever order that enumeration yields. Each in-place permutation either gathers new values into
 * a separate collection before writing (Apply on positions, Apply1 through Composition, Shuffle)
 * or computes each slot from its own old value only, so no step reads a slot already overwritten
 * in the same pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using MiniJsonLib;
using UtilsLib;

namespace CategoryTheoryLib 
{
	/// <summary>
	/// Pairs an element with the index it was read from, so a caller filtering on values still
	/// knows where each value lives.
	/// </summary>
	public struct ObjectSetIndexPair<TIndex, TValue> {
        public readonly TValue Object;
        public readonly TIndex Index;
        
        public ObjectSetIndexPair(TValue obj, TIndex index) {
            Object = obj;
            Index = index;
        }
	}

    public static class ArrayHelper {

        /// <summary>
        /// Both values are read before either write, so no temporary slot is needed; with equal
        /// indexes the same value is written back and nothing changes.
        /// </summary>
        public static void Swap<T1, T2>(this IArray<T1, T2> array, T1 index1, T1 index2) {
            var obj1 = array.Get(index1);
            var obj2 = array.Get(index2);
            array.Set(index1, obj2);
            array.Set(index2, obj1);
        }

        /// <summary>
        /// Lazily yields each element with its index in TraverseIndex order; nothing is read until
        /// the sequence is enumerated.
        /// </summary>
        public static IEnumerable<ObjectSetIndexPair<TIndex, TValue>> TraverseWithSetIndex<TIndex, TValue>(this IArray<TIndex, TValue> array) {
            foreach (TIndex index in array.TraverseIndex()) {
                yield return new ObjectSetIndexPair<TIndex, TValue>(array.Get(index), index);
            }
        }

        public static IEnumerable<TValue> Traverse<TIndex, TValue>(this IArray<TIndex, TValue> array) {
            foreach (TIndex index in array.TraverseIndex()) {
                yield return array.Get(index);
            }
        }

        /// <summary>
        /// Returns the first index in TraverseIndex order whose value satisfies the predicate and
        /// stops there; an empty array or no match gives Nothing.
        /// </summary>
        public static Maybe<TIndex> FindIndex<TIndex, TValue>(this IArray<TIndex, TValue> array, Predicate<TValue> predicate) {
            foreach (var pair in TraverseWithSetIndex(array)) {
                if (predicate(pair.Object)) {
                    return pair.Index.Just();
                }
            }
            return Maybe<TIndex>.Nothing();
        }

        public static Maybe<T> Just<T>(this T value) {
            return new Maybe<T>(value);
        }

        /// <summary>
        /// Adds value to the index, then takes the offset from StartIndex modulo Count with
        /// Helper.Mod and adds StartIndex back. For example, with StartIndex 1 and Count 4, index 4
        /// plus 2 gives 6, offset 5, 5 mod 4 = 1, so the result is index 2.
        /// </summary>
        public static Index1<T> PlusCyclic<T>(this SetInfo1<T> setInfo, Index1<T> index, int value) {
            var val = index.Value + value;
            return new Index1<T>(setInfo.StartIndex + Helper.Mod(val - setInfo.StartIndex, setInfo.Count));
        }

		/// <summary>
		/// Orders the array's values in place, ascending by the key that param extracts. The index
		/// list is taken once; swaps move values, not keys, so each head position stays fixed while
		/// its contents change.
		/// </summary>
		public static void Sort<TKey, TValue, TParam>(this IArray<TKey, TValue> array, Func<TValue, TParam> param) 
            where TParam : IComparable<TParam>{
			// we are using Selection sort, because using C# list sorting may produce infinite loop
			// why? because of IComparable implementation, that may be not transitive
			List<TKey> list = array.TraverseIndex().ToList();
			var mylist = new LispList<TKey>(list);
			// For each sublist, the smallest tail value strictly below the head's value is swapped
			// into the head; if no tail value is smaller, the head stays, so a value equal to the
			// head is never swapped in.
			foreach (var subList in mylist.TraverseSublist()) {
				TKey head = subList.GetHead(0);
				LispList<TKey> tail = subList.GetTail(0);
				Maybe<TKey> min = Maybe<TKey>.Nothing();
				Maybe<TParam> minParam = Maybe<TParam>.Nothing();
				TParam headParam = param(array.Get(head));
				foreach (var key in tail) {
					var value = param(array.Get(key));
					// Only a CompareTo result of exactly -1 counts as smaller. The running minimum
					// is replaced only by a strictly smaller value, so among equal minima the
					// first one in the tail is kept.
					if (value.CompareTo(headParam) == -1) {
						if (minParam.IsNothing || value.CompareTo(minParam.Value) == -1) {
							min = key.Just();
							minParam = value.Just();
						}
					}
				}

				if (min.IsJust) {
					array.Swap(head, min.Value);
				}
			}
		}

        /// <summary>
        /// Builds a new array over array1's set in which slot i holds array2[array1[i]], so array1
        /// is applied first. For example, if array1 maps 0→2 and array2 maps 2→'c', the result maps
        /// 0→'c'. Each value of array1 is used as an index into array2.
        /// </summary>
        public static Array1<TSetInfo, TValue2> Composition<TSetInfo, TValue1, TValue2>(
            this Array1<TSetInfo, TValue1> array1, IArray<TValue1, TValue2> array2)
            where TSetInfo: SetInfo1<TSetInfo> {
            Array1<TSetInfo, TValue2> res = new Array1<TSetInfo, TValue2>(array1.SetInfo);
            foreach (var pair in array1.TraverseWithSetIndex()) {
                var x = pair.Object;
                TValue2 y = array2.Get(x);
                res[pair.Index] = y;
            }
            return res;
        }

        /// <summary>
        /// Copies from array2 into array1, not the reverse, visiting array1's indices and reading
        /// array2 at each of them.
        /// </summary>
        public static void Copy<TKey, TValue>(this IArray<TKey, TValue> array1, IArray<TKey, TValue> array2) {
            foreach (TKey index in array1.TraverseIndex()) {
                array1.Set(index, array2.Get(index));
            }
        }

        /// <summary>
        /// Replaces every stored value v with the bijection's MapBack(v); keys stay and only the
        /// stored indices are renamed. Each slot is read and written once, so traversal order does
        /// not matter.
        /// </summary>
        public static void Apply<TKey, TIndex>(
            this IBijection<TIndex, TIndex> bijection, 
            IArray<TKey, TIndex> array) {

            foreach (TKey key in array.TraverseIndex()) {
                var pos1 = array.Get(key);
                var pos2 = bijection.MapBack(pos1);
                array.Set(key, pos2);
            }
        }

        /// <summary>
        /// Slot i receives what was at MapFront(i). All new values are gathered into a dictionary
        /// before any Set, because writing during the read pass would let later reads see values
        /// already moved. TraverseIndex must not yield a duplicate index, or ToDictionary throws.
        /// </summary>
        public static void Apply<TIndex, TValue>(
            this IBijection<TIndex, TIndex> bijection, 
            IArray<TIndex, TValue> array) {

            var d1 = array.TraverseIndex().ToDictionary(i => i, i => array.Get(bijection.MapFront(i)));
            foreach (var pair in d1) {
                array.Set(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Like Apply on values, but looks the value up through the BackMap array; values outside
        /// SetInfo1's range are left unchanged.
        /// </summary>
        public static void Apply1<TKey, TSetInfo>(this IBijection1<TSetInfo, TSetInfo> bijection1, IArray<TKey, Index1<TSetInfo>> array) 
            where TSetInfo: SetInfo1<TSetInfo> {

            foreach (TKey key in array.TraverseIndex()) {
                var pos1 = array.Get(key);
                if (bijection1.SetInfo1.InRange(pos1)) {
                    var pos2 = bijection1.BackMap[pos1];
                    array.Set(key, pos2);
                }
            }
        }

        /// <summary>
        /// Slot i receives array[FrontMap[i]]. Composition builds that result in a separate Array1
        /// before Copy writes it back, so no slot is read after being overwritten.
        /// </summary>
        public static void Apply1<TSetInfo, TValue>(this IBijection1<TSetInfo, TSetInfo> bijection1, IArray<Index1<TSetInfo>, TValue> array) 
            where TSetInfo: SetInfo1<TSetInfo> {

            var d1 = bijection1.FrontMap.Composition(array);
            array.Copy(d1);
        }

        public static void Shuffle<TIndex, TValue> (this IArray<TIndex, TValue> array, Random random) {
            array.Shuffle(random, array.TraverseIndex());
        }

        /// <summary>
        /// Reads the values at the given indices, shuffles that list with Helper.Shuffle and writes
        /// it back along the same indices, so only the listed slots are permuted. arrayIndexList is
        /// enumerated twice, by Select and by Zip, so it must yield the same sequence both times.
        /// </summary>
        public static void Shuffle<TIndex, TValue> (this IArray<TIndex, TValue> array, Random random, IEnumerable<TIndex> arrayIndexList) {
            var valueList = arrayIndexList.Select(array.Get).ToList();
            Helper.Shuffle(valueList, random);
            foreach (var cortege in Helper.Zip(arrayIndexList, valueList)) {
                var index = cortege.First;
                var value = cortege.Second;
                array.Set(index, value);
            }
        }

        /// <summary>
        /// Returns the projection of a two-dimensional index by delegating to setInfo.Projector1;
        /// GetProj2 does the same through Projector2.
        /// </summary>
        public static Index1<TSetInfo2> GetProj1<TSetInfo1, TSetInfo2, TSetInfo3>(this Index2<TSetInfo1> index2, TSetInfo1 setInfo)
            where TSetInfo1 : IProjectorSetInfo2<TSetInfo1, TSetInfo2, TSetInfo3>
            where TSetInfo2 : SetInfo1<TSetInfo2>
            where TSetInfo3 : SetInfo1<TSetInfo3> {
            return setInfo.Projector1.GetProj(index2);
        }

        public static Index1<TSetInfo3> GetProj2<TSetInfo1, TSetInfo2, TSetInfo3>(this Index2<TSetInfo1> index2, TSetInfo1 setInfo)
            where TSetInfo1 : IProjectorSetInfo2<TSetInfo1, TSetInfo2, TSetInfo3>
            where TSetInfo2 : SetInfo1<TSetInfo2>
            where TSetInfo3 : SetInfo1<TSetInfo3> {
            return setInfo.Projector2.GetProj(index2);
        }

        /// <summary>
        /// Yields the four orthogonal neighbours: first coordinate −1 and +1, then second
        /// coordinate −1 and +1. No range check is made, so at an edge some results lie outside the
        /// set.
        /// </summary>
        public static IEnumerable<Index2<T>> TraverseNear<T>(this Index2<T> index) {
            return TraverseNearDelta<T>().Select(index.Plus);
        }

        public static IEnumerable<Index2<T>> TraverseNearDiagonal<T>(Index2<T> index) {
            return TraverseNearDiagonalDelta<T>().Select(index.Plus);
        }

        /// <summary>
        /// Diagonal offsets, in the order (−1,−1), (1,−1), (1,1), (−1,1).
        /// </summary>
        public static IEnumerable<IndexDelta2<T>> TraverseNearDiagonalDelta<T>() {
            yield return new IndexDelta2<T>(-1, -1);
            yield return new IndexDelta2<T>(1, -1);
            yield return new IndexDelta2<T>(1, 1);
            yield return new IndexDelta2<T>(-1, 1);
        }

        public static IEnumerable<IndexDelta2<T>> TraverseNearDelta<T>() {
            yield return new IndexDelta2<T>(-1, 0);
            yield return new IndexDelta2<T>(1, 0);
            yield return new IndexDelta2<T>(0, -1);
            yield return new IndexDelta2<T>(0, 1);
        }

        /// <summary>
        /// True when position2 equals one of the four orthogonal neighbours of position1; diagonal
        /// cells do not count, and IsNearDiagonal tests those instead.
        /// </summary>
        public static bool IsNear<T>(this Index2<T> position1, Index2<T> position2) where T : SetInfo2<T> {
            return TraverseNear(position1).Any(p => p.IsEqual(position2));
        }

        public static bool IsNearDiagonal<T>(Index2<T> position1, Index2<T> position2) where T : SetInfo2<T> {
            return TraverseNearDiagonal(position1).Any(p => p.IsEqual(position2));
        }
    }
}
