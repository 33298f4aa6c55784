/*
 * Process status that calls the supplied function on every read of Ended, so no result is cached
 * between reads.
 */
using System;

namespace UtilsLib
{
    public class ProcessStatusLambda : IProcessStatus
    {
        readonly Func<bool> EndedFunc;

        public ProcessStatusLambda(Func<bool> endedFunc)
        {
            EndedFunc = endedFunc;
        }

        public bool Ended
        {
            get
            {
                return EndedFunc();
            }
        }
    }
}
