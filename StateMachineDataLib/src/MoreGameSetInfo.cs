/*
 * Declares a SetInfo1 set of 9 elements, with 1 as its second argument.
 */
using CategoryTheoryLib;

namespace StateMachineDataLib
{
    public class MoreGameSetInfo : SetInfo1<MoreGameSetInfo>
    {
        public MoreGameSetInfo()
            : base(9, 1)
        {
        }
    }
}
