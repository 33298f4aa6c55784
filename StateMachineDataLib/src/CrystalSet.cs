/*
 * Declares a SetInfo1 set of 12 elements, with 1 as its second argument.
 */
using CategoryTheoryLib;
using DataBaseLib;

namespace StateMachineDataLib
{
    public class CrystalSet : SetInfo1<CrystalSet>
    {
        public CrystalSet()
            : base(12, 1)
        {
        }
    }
}
