using CategoryTheoryLib;

namespace StateMachineDataLib
{
    public class ProfileSet : SetInfo1<ProfileSet>
    {
        /// <summary>
        /// Five profile slots, indexed starting at 0.
        /// </summary>
        public ProfileSet()
            : base(5, 0)
        {
        }
    }
}
