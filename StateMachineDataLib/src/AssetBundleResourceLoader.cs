/*
 * Adapts one asset bundle type of AssetBundleManager to IResourceLoader for reading text; all
 * paths are lower-cased with the invariant culture before the prefix lookup, and the byte-reading
 * and writing members are not supported and throw.
 */
using System;
using System.Globalization;
using DataBaseLib;
using StateMachineDataLib;
using UnityEngine;

namespace StateMachineDataLib
{
    public class AssetBundleResourceLoader : IResourceLoader
    {
        private readonly AssetBundleManager AssetBundleManager;

        private readonly AssetBundleManager.AssetType AssetType;

        public AssetBundleResourceLoader(AssetBundleManager assetBundleManager, AssetBundleManager.AssetType assetType)
        {
            AssetBundleManager = assetBundleManager;
            AssetType = assetType;
        }

        public bool Exists(string path)
        {
            // Prefix match, so a path that is only the start of an asset name also counts as
            // existing.
            return AssetBundleManager.GetPath(AssetType, path.ToLower(CultureInfo.InvariantCulture)).IsJust;
        }

        public string ReadAllText(string path)
        {
            // Throws through Load when no asset matches.
            TextAsset textAsset = AssetBundleManager.Load<TextAsset>(AssetType, path.ToLower(CultureInfo.InvariantCulture));
            return textAsset.text;
        }

        public byte[] ReadAllBytes(string file)
        {
            throw new InvalidOperationException();
        }

        public void WriteAllText(string path, string contents)
        {
            throw new InvalidOperationException();
        }
    }
}
