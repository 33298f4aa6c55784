/*
 * Supplies float arithmetic for VectorSpace: zero, addition, and scaling by a factor.
 */
namespace UtilsLib {
	public class FloatVectorSpace : VectorSpace<float> {
		public override float Zero() {
			return 0;
		}

		public override float Plus(float value1, float value2) {
			return value1 + value2;
		}

		public override float Mult(float value1, float a) {
			return value1*a;
		}
	}
}
