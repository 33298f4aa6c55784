/*
 * Implements IResourceLoader as read-only text access to Unity Resources. A path is the configured
 * prefix followed by the file name with its extension removed. Exists and ReadAllText resolve
 * names the same way; ReadAllBytes and WriteAllText always throw.
 */
using System;
using DataBaseLib;
using UnityEngine;

namespace StateMachineDataLib
{
    public class UnityResourceLoader : IResourceLoader
    {
        /// <summary>
        /// Joined to the file name with no separator, so a non-empty prefix must end with a slash;
        /// StateMachineData passes an empty string.
        /// </summary>
        private readonly string Path;

        private readonly LogMessager LogMessager;

        public UnityResourceLoader(string path, LogMessager logMessager)
        {
            Path = path;
            LogMessager = logMessager;
        }

        /// <summary>
        /// Any asset type counts here, unlike ReadAllText, which needs a TextAsset.
        /// </summary>
        public bool Exists(string file)
        {
            // Resources.Load expects paths without extensions, the same as in ReadAllText.
            return Resources.Load(UtilsLib.FilePathHelper.RemoveExtension(Path + file)) != null;
        }

        public string ReadAllText(string file)
        {
            var withoutExtension = UtilsLib.FilePathHelper.RemoveExtension(Path + file);
            var asset = Resources.Load(withoutExtension) as TextAsset;
            // A missing asset and a non-text asset both come out null from the as cast, so both
            // throw with the extensionless path.
            if (asset == null)
            {
                throw new Exception("File not found: " + withoutExtension);
            }

            return asset.text;
        }

        public byte[] ReadAllBytes(string file)
        {
            throw new Exception("UnityResourceLoader anable ReadAllBytes");
        }

        public void WriteAllText(string path, string contents)
        {
            throw new Exception("UnityResourceLoader anable WriteAllText");
        }
    }
}
