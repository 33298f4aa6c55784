/*
 * Holds three read-only values of any types as an immutable triple.
 */
namespace UtilsLib {
	public class Cortege3<TA, TB, TC> {
		public readonly TA First;
		public readonly TB Second;
		public readonly TC Third;

		public Cortege3(TA first, TB second, TC third) {
			First = first;
			Second = second;
			Third = third;
		}
	}
}
