/*
 * Contract for a running process whose completion can be polled through the read-only Ended flag.
 */
namespace UtilsLib
{
    public interface IProcessStatus
    {
        public bool Ended
        {
            get;
        }
    }
}
