/*
 * Holds two read-only values of any types as an immutable pair.
 */
namespace UtilsLib {
    public class Cortege2<TA, TB> {
        public readonly TA First;
        public readonly TB Second;

        public Cortege2(TA first, TB second) {
            this.First = first;
            this.Second = second;
        }
    }
}
