/*
 * Declares a SetInfo1 set of 4 elements, with 0 as its second argument.
 */
using CategoryTheoryLib;

namespace StateMachineDataLib
{
    public class DirectionSet : SetInfo1<DirectionSet>
    {
        public DirectionSet() : base(4, 0)
        {
        }
    }
}
