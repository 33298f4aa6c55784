/*
 * Typed integer indices in which T serves only as a tag, so indices of different sets cannot be
 * mixed without ToOtherIndex, which keeps the numbers and changes the tag. Index1 is ordered by
 * its integer value, exposes comparison operators through the ICompare helpers and converts to and
 * from MiniJson data. Index2 holds two coordinates, supports equality only, and combines with
 * IndexDelta2 by per-coordinate addition and subtraction.
 */
using MiniJsonLib;
using System;
using System.Collections.Generic;
using UtilsLib;

namespace CategoryTheoryLib
{
	public struct Index1<T>: ICompare<Index1<T>>, IDeserializable, ISerializable
    {
        
        /// <summary>
        /// Key under which Serialize stores the value and Deserialize reads it.
        /// </summary>
        const string ValueParam = "Value";

		private int ValueProp;
		public Index1(int value) {
            ValueProp = value;
        }

        public int Value {
            get {
                return ValueProp;
            }
			set {
				ValueProp = value;
			}
        }

        /// <summary>
        /// Three-way comparison on the raw integers; for example, 2 against 5 gives Less.
        /// </summary>
        public CompareResult Compare(Index1<T> other) {
            if (ValueProp == other.ValueProp) {
                return CompareResult.Equal;
            }
            else {
                if (ValueProp < other.ValueProp) {
                    return CompareResult.Less;
                } else {
                    return CompareResult.Greater;
                }
            }
        }

		public override string ToString() {
			return string.Format("{0}", Value);
		}
		
		public static bool operator != (Index1<T> x, Index1<T> y)
        {
            return x.NotEqual(y);
        }

        public static bool operator == (Index1<T> x, Index1<T> y)
        {
            return x.IsEqual(y);
        }

		public static bool operator <=(Index1<T> x, Index1<T> y)
        {
            return x.LessOrEqual(y);
        }

		public static bool operator >=(Index1<T> x, Index1<T> y)
        {
            return x.GreaterOrEqual(y);
        }

        public static bool operator <(Index1<T> x, Index1<T> y)
        {
            return x.Less(y);
        }

        public static bool operator >(Index1<T> x, Index1<T> y)
        {
            return x.Greater(y);
        }

        /// <summary>
        /// Keeps the integer and changes only the tag type, so a position in one set can be used as
        /// an index of another set with the same numbering.
        /// </summary>
        public Index1<T2> ToOtherIndex<T2>() {
            return new Index1<T2>(Value);
        }

        /// <summary>
        /// Index minus index gives a delta and index plus delta gives an index: 7 minus 3 is delta
        /// 4, and 3 plus delta 4 is 7 again.
        /// </summary>
        public IndexDelta1<T> Minus(Index1<T> i2) {
            return new IndexDelta1<T>(ValueProp - i2.Value); 
        }

        public Index1<T> Plus(IndexDelta1<T> i2) {
            return new Index1<T>(ValueProp + i2.Value);
        }

        public Index1<T> Plus(int value) {
            return new Index1<T>(ValueProp + value);
        }

		/// <summary>
		/// Builds an index from a parsed JSON value via MiniJsonHelper.ConvertInt; the static
		/// Serialize below is its counterpart and returns a bare int.
		/// </summary>
		public static Index1<T> Convert (object obj) {
			return new Index1<T>(MiniJsonHelper.ConvertInt(obj));
		}

		public static int Serialize(Index1<T> index) {
			return index.Value;
		}

		/// <summary>
		/// Uses Dictionary.Add, so calling this twice on one dictionary throws on the duplicate
		/// key.
		/// </summary>
		public void Serialize(Dictionary<string, object> dict) {
			dict.Add(ValueParam, ValueProp);
		}

		/// <summary>
		/// Writes by ref straight into the backing field, so it changes this struct; calling it on
		/// a copy leaves the original unchanged.
		/// </summary>
		public void Deserialize(Dictionary<string, object> dict) {
			MiniJsonHelper.Deserialize<int>(dict, ref ValueProp, ValueParam, MiniJsonHelper.ConvertInt);
		}
	}

	/// <summary>
	/// Index2 has only equality, and Compare returns Undef for any two different indexes.
	/// </summary>
	public struct Index2<T> : ICompare<Index2<T>>{
		private int ValueProp1;
		private int ValueProp2;

		public Index2(int value1, int value2) {
			ValueProp1 = value1;
			ValueProp2 = value2;
		}

        public int Value1
        {
            get
            {
                return ValueProp1;
            }
			set {
				ValueProp1 = value;
			}
        }
        public int Value2
        {
            get
            {
                return ValueProp2;
            }
			set {
				ValueProp2 = value;
			}
        }

		/// <summary>
		/// Row and Column are other names for Value1 and Value2 and share their fields.
		/// </summary>
		public int Row {
			get {
				return ValueProp1;
			}
			set {
				ValueProp1 = value;
			}
		}
		
		public int Column {
			get {
				return ValueProp2;
			}
			set {
				ValueProp2 = value;
			}
		}

		public CompareResult Compare(Index2<T> other)
        {
			if (Value1 == other.Value1 && Value2 == other.Value2) {
				return CompareResult.Equal;
    		} else {
				return CompareResult.Undef;
			}
        }

		public override string ToString() {
			return string.Format("[{0}, {1}]", Value1, Value2);
		}

        public Index2<T2> ToOtherIndex<T2>() {
            return new Index2<T2>(Value1, Value2);
        }

        /// <summary>
        /// Per-coordinate difference: [3, 5] minus [1, 2] is delta (2, 3), and Plus reverses it.
        /// </summary>
        public IndexDelta2<T> Minus(Index2<T> i2) {
            return new IndexDelta2<T>(ValueProp1 - i2.Value1, ValueProp2 - i2.Value2); 
        }

        public Index2<T> Plus(IndexDelta2<T> i2) {
            return new Index2<T>(ValueProp1 + i2.Value1, ValueProp2 + i2.Value2);
        }
		
		public static bool operator != (Index2<T> x, Index2<T> y)
        {
            return x.NotEqual (y);
        }

        public static bool operator == (Index2<T> x, Index2<T> y)
        {
            return x.IsEqual(y);
        }


    }
}
