/*
 * Declares a SetInfo1 set whose size is PageCount, 7, with 1 as its second argument.
 */
using CategoryTheoryLib;

namespace StateMachineDataLib
{
    public class HelpPageSet : SetInfo1<HelpPageSet>
    {
        public const int PageCount = 7;

        public HelpPageSet()
            : base(PageCount, 1)
        {
        }
    }
}
