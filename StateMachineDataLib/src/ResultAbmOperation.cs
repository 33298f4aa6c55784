/*
 * Step that also hands back a typed result once Finished is true.
 */
using UnityEngine;
using UtilsLib;

namespace StateMachineDataLib
{
    public abstract class ResultAbmOperation<T> : AbmOperation
    {
        public abstract T GetResult();
    }
}
