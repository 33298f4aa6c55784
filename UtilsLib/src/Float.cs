/*
 * Wraps a float so it can be ordered through IComparable, using float.CompareTo.
 */
namespace UtilsLib {
	using System;

	public class Float : IComparable<Float> {
		public readonly float Value;

		public Float(float value) {
			Value = value;
		}

		public int CompareTo(Float other) {
			return Value.CompareTo(other.Value);
		}
	}
}
