/*
 * Offsets between typed indices, carrying the same tag T as the indices they connect: IndexDelta1
 * for one coordinate and IndexDelta2 for two. They come from the Minus methods of Index1 and
 * Index2 and are consumed by their Plus methods.
 */
namespace CategoryTheoryLib {
    public struct IndexDelta1<T> {
        private int ValueProp;

        public IndexDelta1(int value) {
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
        public bool Zero() {
            return Value == 0;
        }
        /// <summary>
        /// Negating an offset undoes it: an index plus d plus the inverse of d is the original
        /// index.
        /// </summary>
        public IndexDelta1<T> Invert() {
            return new IndexDelta1<T>(-ValueProp);
        }
    }

    public struct IndexDelta2<T> {
		private int ValueProp1;
		private int ValueProp2;

		public IndexDelta2(int value1, int value2) {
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
		/// Row and Column alias Value1 and Value2, matching the naming on Index2.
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

        /// <summary>
        /// True only when both coordinates are zero.
        /// </summary>
        public bool Zero() {
            return Value1 == 0 && Value2 == 0;
        }
    }
}
