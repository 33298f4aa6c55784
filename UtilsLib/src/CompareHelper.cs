/*
 * Supplies a three-way integer comparison, a chain that tries comparers in order, and boolean
 * shorthands over any ICompare implementation.
 */
namespace UtilsLib {
	using System;

	public static class CompareHelper {
		public static CompareResult CompareInt(int value1, int value2) {
			if (value1 < value2) {
				return CompareResult.Less;
			}
			if (value1 > value2) {
				return CompareResult.Greater;
			}
			return CompareResult.Equal;
		}

		/// <summary>
		/// Returns the first result that is not Equal, so earlier functions take priority; with no
		/// functions, or when all report Equal, the result is Equal.
		/// </summary>
		public static CompareResult CompareList<T>(T value1, T value2, params Func<T, T, CompareResult>[] compareFuncList) {
			foreach (var f in compareFuncList) {
				var res = f(value1, value2);
				if (res != CompareResult.Equal) {
					return res;
				}
			}

			return CompareResult.Equal;
		}

		public static bool IsEqual<T1, T2>(this T1 value1, T2 value2) where T1 : ICompare<T2> {
			return value1.Compare(value2) == CompareResult.Equal;
		}

		public static bool NotEqual<T1, T2>(this T1 value1, T2 value2) where T1 : ICompare<T2> {
			return value1.Compare(value2) != CompareResult.Equal;
		}

		public static bool LessOrEqual<T1, T2>(this T1 value1, T2 value2) where T1 : ICompare<T2> {
			// Compare may be called twice here, once per test.
			return value1.Compare(value2) == CompareResult.Equal || value1.Compare(value2) == CompareResult.Less;
		}

		public static bool GreaterOrEqual<T1, T2>(this T1 value1, T2 value2) where T1 : ICompare<T2> {
			// Compare may be called twice here as well.
			return value1.Compare(value2) == CompareResult.Equal || value1.Compare(value2) == CompareResult.Greater;
		}

		public static bool Greater<T1, T2>(this T1 value1, T2 value2) where T1 : ICompare<T2> {
			return value1.Compare(value2) == CompareResult.Greater;
		}

		public static bool Less<T1, T2>(this T1 value1, T2 value2) where T1 : ICompare<T2> {
			return value1.Compare(value2) == CompareResult.Less;
		}
	}
}
