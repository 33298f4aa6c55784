using UnityEngine;
using UtilsLib;

namespace StateMachineDataLib
{
    /// <summary>
    /// Loads an asset bundle synchronously on its first OnUpdate call. Finished always returns
    /// true, so AssetBundleManager advances right after that one update.
    /// </summary>
    public class LoadFromFileAbmOperation : ResultAbmOperation<AssetBundle>
    {
        private readonly string FilePath;

        private AssetBundle AssetBundle;

        public LoadFromFileAbmOperation(string filePath)
        {
            FilePath = filePath;
        }

        public override AssetBundle GetResult()
        {
            return AssetBundle;
        }

        public override void OnStart()
        {
        }

        public override void OnUpdate()
        {
            // The null check prevents reloading on later updates; a failed load is retried on the
            // next update.
            if (AssetBundle == null)
            {
                AssetBundle = AssetBundle.LoadFromFile(FilePath);
            }
        }

        public override bool Finished()
        {
            return true;
        }

        public override string GetText()
        {
            return "Loading: " + FilePath;
        }
    }
}
