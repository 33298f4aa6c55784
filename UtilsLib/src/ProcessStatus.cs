/*
 * Process status whose Ended flag is set directly by its owner.
 */
namespace UtilsLib
{
    public class ProcessStatus : IProcessStatus
    {
        public ProcessStatus()
        {
        }

        public bool Ended
        {
            get;
            set;
        }
    }
}
