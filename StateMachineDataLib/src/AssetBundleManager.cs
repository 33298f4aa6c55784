/*
 * Runs a sequence of AbmOperation steps one at a time across frames and holds the asset bundles
 * they load. Execute starts the first step; each OnUpdate call updates the current step and
 * advances when it reports Finished. Init feeds LoadAssets, an iterator that creates a
 * bundle-loading step, yields it, and only after it finishes stores the result and moves on. The
 * file names come from ApplicationConfig; the loaded bundles are then queried by name prefix
 * through GetPath, Load and LoadIfExist, for plain or per-language bundles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UtilsLib;

namespace StateMachineDataLib { 

    public class AssetBundleManager
    {
        /// <summary>
        /// Values are explicit and have gaps; ApplicationConfig computes addon types as
        /// LocalizationAddon1 + index, so a second addon would be read as value 20.
        /// </summary>
        public enum AssetType
        {
            BackgroundsScene = 1,
            BackgroundsAssets = 2,
            Database = 3,
            LocalizationBase = 4,
            LocalizationSequel = 7,
            LocalizationDialog = 8,
            LocalizationMosaics = 9,
            Dialog = 10,
            StoreItem = 11,
            PuzzleTextures = 12,
            PuzzleBackgroundsSmall = 13,
            PuzzleBackgroundsOrig = 14,
            LevelDataBase = 15,
            Achievement = 16,
            Music = 17,
            LocalizationFlag = 18,
            LocalizationAddon1 = 19
        }

        private readonly ApplicationConfig ApplicationConfig;

        public bool InProcess { get; private set; }

        public bool Inited { get; private set; }

        /// <summary>
        /// Enumerator of the running sequence; null when nothing is in progress.
        /// </summary>
        private IEnumerator<AbmOperation> OperationEnumerator;

        private AbmOperation CurrentOperation;

        /// <summary>
        /// Bundles keyed by type; only the types added by LoadAssets exist, and looking up any
        /// other type throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<AssetType, AssetBundle> AssetBundleDictionary = new Dictionary<AssetType, AssetBundle>();

        /// <summary>
        /// Per-language bundles by type and language id; LoadAssets only fills LocalizationFlag.
        /// </summary>
        private readonly Dictionary<AssetType, Dictionary<string, AssetBundle>> AssetBundleLocalizedDictionary =
            new Dictionary<AssetType, Dictionary<string, AssetBundle>>();

        public AssetBundleManager(ApplicationConfig applicationConfig)
        {
            ApplicationConfig = applicationConfig;

            InProcess = false;
        }

        /// <summary>
        /// Must be called every frame while InProcess; a step that finishes is replaced within the
        /// same call, and its successor is first updated on the next call.
        /// </summary>
        public void OnUpdate()
        {
            if (InProcess)
            {
                CurrentOperation.OnUpdate();

                if (CurrentOperation.Finished())
                {
                    MoveNext();
                }
            }
        }

        /// <summary>
        /// Only valid while InProcess; otherwise CurrentOperation is null and the call throws.
        /// </summary>
        public string GetProcessText()
        {
            return CurrentOperation.GetText();
        }

        /// <summary>
        /// Only one sequence may run at a time. The first step is started immediately, so an empty
        /// sequence ends inside this call.
        /// </summary>
        public void Execute(IEnumerable<AbmOperation> operationList)
        {
            if (InProcess)
            {
                throw new Exception("InProcess");
            }

            OperationEnumerator = operationList.GetEnumerator();
            InProcess = true;
            MoveNext();
        }

        /// <summary>
        /// A null element ends the sequence just like the end of the enumerator, and later elements
        /// are never reached.
        /// </summary>
        private void MoveNext()
        {
            if (OperationEnumerator.MoveNext() && OperationEnumerator.Current != null)
            {
                CurrentOperation = OperationEnumerator.Current;
                CurrentOperation.OnStart();
            }
            else
            {
                InProcess = false;
                OperationEnumerator = null;
                CurrentOperation = null;
            }
        }

        /// <summary>
        /// Effectively single-use: a second run would re-add the LocalizationFlag key and throw
        /// once the iterator resumes.
        /// </summary>
        public void Init()
        {
            Execute(LoadAssets());
        }

        /// <summary>
        /// Iterator code runs lazily: the code before the first yield runs inside Execute's first
        /// MoveNext, and code after each yield runs only once the yielded step has reported
        /// Finished, so GetResult reads a completed load.
        /// </summary>
        private IEnumerable<AbmOperation> LoadAssets()
        {
            // Load flags
            AssetBundleLocalizedDictionary.Add(AssetType.LocalizationFlag, new Dictionary<string, AssetBundle>());
            // One flag bundle is loaded per configured language, in UsedLanguageList order.
            foreach (var pair in ApplicationConfig.AssetParamLanguage[AssetType.LocalizationFlag])
            {
                string languageId = pair.Key;
                string bundleName = pair.Value;
                LoadAsyncFromFileAbmOperation operation =
                    new LoadAsyncFromFileAbmOperation(
                        Application.streamingAssetsPath + "/Bundles/" + bundleName);
                yield return operation;
                AssetBundleLocalizedDictionary[AssetType.LocalizationFlag].Add(languageId, operation.GetResult());
            }
            {
                LoadAsyncFromFileAbmOperation operation = new LoadAsyncFromFileAbmOperation(Application.streamingAssetsPath + "/Bundles/" + ApplicationConfig.AssetParam[AssetType.Database]);
                yield return operation;
                AssetBundleDictionary.Add(AssetType.Database, operation.GetResult());
            }
            {
                LoadAsyncFromFileAbmOperation operation = new LoadAsyncFromFileAbmOperation(Application.streamingAssetsPath + "/Bundles/" + ApplicationConfig.AssetParam[AssetType.Dialog]);
                yield return operation;
                AssetBundleDictionary.Add(AssetType.Dialog, operation.GetResult());
            }
            {
                LoadAsyncFromFileAbmOperation operation = new LoadAsyncFromFileAbmOperation(Application.streamingAssetsPath + "/Bundles/" + ApplicationConfig.AssetParam[AssetType.LevelDataBase]);
                yield return operation;
                AssetBundleDictionary.Add(AssetType.LevelDataBase, operation.GetResult());
            }
            {
                LoadAsyncFromFileAbmOperation operation = new LoadAsyncFromFileAbmOperation(Application.streamingAssetsPath + "/Bundles/" + ApplicationConfig.AssetParam[AssetType.BackgroundsAssets]);
                yield return operation;
                AssetBundleDictionary.Add(AssetType.BackgroundsAssets, operation.GetResult());
            }
            {
                LoadAsyncFromFileAbmOperation operation = new LoadAsyncFromFileAbmOperation(Application.streamingAssetsPath + "/Bundles/" + ApplicationConfig.AssetParam[AssetType.BackgroundsScene]);
                yield return operation;
                AssetBundleDictionary.Add(AssetType.BackgroundsScene, operation.GetResult());
            }
            {
                LoadAsyncFromFileAbmOperation operation = new LoadAsyncFromFileAbmOperation(Application.streamingAssetsPath + "/Bundles/" + ApplicationConfig.AssetParam[AssetType.Music]);
                yield return operation;
                AssetBundleDictionary.Add(AssetType.Music, operation.GetResult());
            }
            // Reached on the final resume; the same MoveNext then finds no more steps and clears
            // InProcess, so Inited and !InProcess become true together.
            Debug.Log("End load asset bundles");
            Inited = true;
        }

        /// <summary>
        /// Returns the first asset whose file name starts with fileName, so "bg" would match
        /// "bg_01.png"; with several matches the bundle's listing order decides.
        /// </summary>
        public Maybe<string> GetPath(AssetType type, string fileName)
        {
            AssetBundle bundle = AssetBundleDictionary[type];

            string path = bundle.GetAllAssetNames().FirstOrDefault(fullName => FilePathHelper.GetFileName(fullName).StartsWith(fileName));
            if (path == null)
            {
                return Maybe<string>.Nothing();
            }

            return new Maybe<string>(path);
        }

        /// <summary>
        /// Returns only the configured bundle file name, not a loaded asset.
        /// </summary>
        public string GetFileNameLocalized(AssetType type, string languageId)
        {
            return ApplicationConfig.AssetParamLanguage[type][languageId];
        }

        public Maybe<string> GetPath(AssetType type, string languageId, string fileName)
        {
            AssetBundle bundle = AssetBundleLocalizedDictionary[type][languageId];

            string path = bundle.GetAllAssetNames().FirstOrDefault(fullName => FilePathHelper.GetFileName(fullName).StartsWith(fileName));
            if (path == null)
            {
                return Maybe<string>.Nothing();
            }

            return new Maybe<string>(path);
        }

        /// <summary>
        /// On a miss it logs every asset name in the bundle to help find the right name, then
        /// throws.
        /// </summary>
        public T Load<T>(AssetType type, string fileName) where T : UnityEngine.Object
        {
            Maybe<T> maybe = LoadIfExist<T>(type, fileName);
            if (maybe.IsNothing)
            {
                foreach (var name in AssetBundleDictionary[type].GetAllAssetNames())
                {
                    Debug.Log(name);
                }
                throw new Exception(String.Format("There is no {0} in {1} with name '{2}'", typeof (T).Name, type, fileName));
            }
            return maybe.Value;
        }

        public T Load<T>(AssetType type, string languageId, string fileName) where T : UnityEngine.Object
        {
            Maybe<T> maybe = LoadIfExist<T>(type, languageId, fileName);
            if (maybe.IsNothing)
            {
                foreach (var name in AssetBundleLocalizedDictionary[type][languageId].GetAllAssetNames())
                {
                    Debug.Log(name);
                }
                throw new Exception(String.Format("There is no {0} in {1} with name '{2}'", typeof(T).Name, type, fileName));
            }
            return maybe.Value;
        }

        public Maybe<T> LoadIfExist<T>(AssetType type, string fileName) where T : UnityEngine.Object
        {
            Maybe<string> maybe = GetPath(type, fileName);
            if (maybe.IsNothing)
            {
                return Maybe<T>.Nothing();
            }
            return new Maybe<T>(AssetBundleDictionary[type].LoadAsset<T>(maybe.Value));
        }

        /// <summary>
        /// Unlike the plain overload, a matching path whose LoadAsset returns null, e.g. an asset
        /// of another type, throws instead of returning Nothing.
        /// </summary>
        public Maybe<T> LoadIfExist<T>(AssetType type, string languageId, string fileName) where T : UnityEngine.Object
        {
            Maybe<string> maybe = GetPath(type, languageId, fileName);
            if (maybe.IsNothing)
            {
                return Maybe<T>.Nothing();
            }
            T result = AssetBundleLocalizedDictionary[type][languageId].LoadAsset<T>(maybe.Value);
            if (result == null)
            {
                throw new Exception(String.Format("{0} {1} {2}", type, languageId, maybe.Value));
            }
            return new Maybe<T>(result);
        }
    }
}
