/*
 * Abstract step run by AssetBundleManager: it is started once, updated each frame until Finished,
 * and exposes status text.
 */
using UnityEngine;
using UtilsLib;

namespace StateMachineDataLib
{
    public abstract class AbmOperation
    {
        public abstract void OnStart();

        public abstract void OnUpdate();

        public abstract bool Finished();

        public abstract string GetText();
    }
}
