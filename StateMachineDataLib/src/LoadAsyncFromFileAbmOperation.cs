using System;
using UnityEngine;
using UtilsLib;

namespace StateMachineDataLib
{
    /// <summary>
    /// Loads an asset bundle asynchronously. OnStart issues the request, Finished polls it, and
    /// GetResult reads the bundle from it.
    /// </summary>
    public class LoadAsyncFromFileAbmOperation : ResultAbmOperation<AssetBundle>
    {
        private readonly string FilePath;

        private AssetBundle AssetBundle;

        private AssetBundleCreateRequest Request;

        public LoadAsyncFromFileAbmOperation(string filePath)
        {
            FilePath = filePath;
        }

        /// <summary>
        /// Valid only after OnStart, since Request is null before then.
        /// </summary>
        public override AssetBundle GetResult()
        {
            return Request.assetBundle;
        }

        public override void OnStart()
        {
            Debug.Log(String.Format("Start load '{0}'", FilePath));
            Request = AssetBundle.LoadFromFileAsync(FilePath);
        }

        public override void OnUpdate()
        {
        }

        /// <summary>
        /// Also needs OnStart first; AssetBundleManager always calls OnStart before polling.
        /// </summary>
        public override bool Finished()
        {
            return Request.isDone;
        }

        public override string GetText()
        {
            return "Loading: " + FilePath;
        }
    }
}
