/*
 * Immutable pairing of an object with an integer index, both fixed at construction.
 */
namespace UtilsLib
{
    public struct ObjectIndexPair<TA>
    {
        public readonly TA Object;
        public readonly int Index;

        public ObjectIndexPair(TA obj, int index)
        {
            Object = obj;
            Index = index;
        }
    }
}
