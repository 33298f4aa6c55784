/*
 * Turns a parsed key/value config into typed settings: used languages, bundle file names per asset
 * type, per-language bundle names, promo strings and the target platform with its store app ids.
 * The constructor relies on the base Config to fill Dictionary, whose values are string lists; for
 * single-valued keys only the first element is used. Required keys raise an exception when
 * missing, optional ones leave fields at their defaults. The result is read by AssetBundleManager
 * to build the bundle file paths it loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UtilsLib;

namespace StateMachineDataLib
{
    public class ApplicationConfig : Config
    {
        public const string DataBasePath = "DataBase/";
        public const bool UseUnityResource = true;

        /// <summary>
        /// Number of addon localization types read by the constructor; index i maps to AssetType
        /// LocalizationAddon1 + i and to the param name localization_addon{i+1}_bundle.
        /// </summary>
        public const int LocalizationAddonCount = 1;

        public const string UsedLanguageParam = "used_language";

        public const string BackgroundsScenesBundleParam = "backgrounds_scenes_bundle";
        public const string DatabaseBundleParam = "database_bundle";
        public const string LocalizationSequelBundleParam = "localization_sequel_bundle";
        public const string LocalizationDialogBundleParam = "localization_dialog_bundle";
        public const string LocalizationMosaicsBundleParam = "localization_mosaics_bundle";
        public const string LocalizationBaseBundleParam = "localization_base_bundle";
        /// <summary>
        /// The {0} placeholder takes the 1-based addon index, so index 0 gives
        /// "localization_addon1_bundle".
        /// </summary>
        public const string LocalizationAddonBundleParam = "localization_addon{0}_bundle";
        public const string LocalizationFlagBundleParam = "localization_flag_bundle";
        public const string DialogBundleParam = "dialog_bundle";
        public const string LevelDataBaseBundleParam = "level_data_base_bundle";
        public const string BackgroundsAssetsBundleParam = "backgrounds_assets_bundle";
        public const string MusicBundleParam = "music_bundle";

        public const string PromoPortalParam = "promo_portal";
        public const string PromoLangParam = "promo_lang";
        public const string PromoGameNameParam = "promo_game_name";

        public const string PlatformParam = "platform";
        public const string SteamAppIdParam = "steamAppId";
        public const string VkAppIdParam = "vkAppId";

        public const string WindowsPlatformValue = "Windows";
        public const string OsxPlatformValue = "OSX";
        public const string WindowsSteamPlatformValue = "WindowsSteam";
        public const string OsxSteamPlatformValue = "OSXSteam";
        public const string WindowsVkPlatformValue = "WindowsVk";
        public const string OsxVkPlatformValue = "OSXVk";

        public enum PlatformType
        {
            None,
            Windows,
            Osx,
            WindowsSteam,
            OsxSteam,
            WindowsVk,
            OsxVk
        }

        /// <summary>
        /// Order matters: the first entry is returned by GetDefaultLanguageId, and every entry must
        /// have its own per-language bundle key.
        /// </summary>
        public readonly List<string> UsedLanguageList = new List<string>();

        public readonly string PromoPortal;
        public readonly string PromoLang;
        public readonly string PromoGameName;
        public readonly bool ExistPromoInfo;

        public readonly PlatformType Platform;
        public readonly uint SteamAppId;
        public readonly int VkAppId;

        /// <summary>
        /// Asset type -&gt; language id -&gt; bundle file name, filled by GetParamLanguage only for
        /// localized types.
        /// </summary>
        public readonly Dictionary<AssetBundleManager.AssetType, Dictionary<string, string>> AssetParamLanguage =
            new Dictionary<AssetBundleManager.AssetType, Dictionary<string, string>>();

        /// <summary>
        /// Asset type -&gt; bundle file name, filled by GetParam for non-localized types.
        /// </summary>
        public readonly Dictionary<AssetBundleManager.AssetType, string> AssetParam =
            new Dictionary<AssetBundleManager.AssetType, string>();

        /// <summary>
        /// Create default config
        /// </summary>
        public ApplicationConfig()
        {
        }

        /// <summary>
        /// Languages are read first because every GetParamLanguage call below loops over
        /// UsedLanguageList; reading them later would leave the per-language dictionaries empty.
        /// </summary>
        public ApplicationConfig(string fileText) : base(fileText)
        {
            // Without this key the list stays empty, so no per-language keys are required, and
            // GetDefaultLanguageId throws.
            if (Dictionary.ContainsKey(UsedLanguageParam))
            {
                UsedLanguageList = Dictionary[UsedLanguageParam];
            }
            GetParam(AssetBundleManager.AssetType.BackgroundsScene, BackgroundsScenesBundleParam);
            GetParam(AssetBundleManager.AssetType.BackgroundsAssets, BackgroundsAssetsBundleParam);

            GetParam(AssetBundleManager.AssetType.Database, DatabaseBundleParam);

            GetParam(AssetBundleManager.AssetType.Dialog, DialogBundleParam);

            GetParam(AssetBundleManager.AssetType.LevelDataBase, LevelDataBaseBundleParam);

            GetParam(AssetBundleManager.AssetType.Music, MusicBundleParam);

            GetParamLanguage(AssetBundleManager.AssetType.LocalizationBase, LocalizationBaseBundleParam);
            GetParamLanguage(AssetBundleManager.AssetType.LocalizationSequel, LocalizationSequelBundleParam);
            GetParamLanguage(AssetBundleManager.AssetType.LocalizationDialog, LocalizationDialogBundleParam);
            GetParamLanguage(AssetBundleManager.AssetType.LocalizationMosaics, LocalizationMosaicsBundleParam);
            foreach (var index in Helper.Traverse(LocalizationAddonCount))
            {
                // Addon types are found by enum arithmetic: index 0 gives (AssetType)(19 + 0) =
                // LocalizationAddon1, paired with "localization_addon1_bundle".
                var type = (AssetBundleManager.AssetType) ((int) AssetBundleManager.AssetType.LocalizationAddon1 + index);
                GetParamLanguage(type, string.Format(LocalizationAddonBundleParam, (index + 1).ToString()));
            }
            GetParamLanguage(AssetBundleManager.AssetType.LocalizationFlag, LocalizationFlagBundleParam);

            GetParam(ref PromoPortal, PromoPortalParam);
            GetParam(ref PromoLang, PromoLangParam);
            GetParam(ref PromoGameName, PromoGameNameParam);

            // If the platform key is absent, platform stays null and StringToPlatformType reaches
            // its default branch and throws, so the platform key is required in practice.
            string platform = null;
            GetParam(ref platform, PlatformParam);
            Platform = StringToPlatformType(platform);

            string steamAppId = null;
            GetParam(ref steamAppId, SteamAppIdParam);
            // The app id is optional, but if present it must parse as an unsigned integer,
            // otherwise uint.Parse throws; absent leaves SteamAppId at 0.
            if (steamAppId != null)
            {
                SteamAppId = uint.Parse(steamAppId);
            }

            string vkAppId = null;
            GetParam(ref vkAppId, VkAppIdParam);
            if (vkAppId != null)
            {
                VkAppId = int.Parse(vkAppId);
            }

            // Проверки
            if (Platform == PlatformType.WindowsSteam && SteamAppId == 0)
            {
                throw new Exception("Platform == PlatformType.WindowsSteam && SteamAppId == 0");
            }
            if (Platform == PlatformType.WindowsVk || Platform == PlatformType.OsxVk)
            {
                if (VkAppId == 0)
                {
                    throw new Exception("(Platform == PlatformType.WindowsVk || Platform == PlatformType.OsxVk) && VkAppId == 0");
                }
            }
        }

        /// <summary>
        /// Optional lookup: a missing key leaves the caller's variable unchanged, and a key with an
        /// empty list sets it to null.
        /// </summary>
        private void GetParam(ref string variable, string param)
        {
            if (Dictionary.ContainsKey(param))
            {
                variable = Dictionary[param].FirstOrDefault();
            }
        }

        /// <summary>
        /// Required lookup: a missing key throws with the param name, while a key with an empty
        /// list stores null as the bundle name.
        /// </summary>
        private void GetParam(AssetBundleManager.AssetType type, string param)
        {
            if (!Dictionary.ContainsKey(param))
            {
                throw new Exception(String.Format("Dictionary.ContainsKey(param) == false, param = '{0}'", param));
            }
            AssetParam[type] = Dictionary[param].FirstOrDefault();
        }

        /// <summary>
        /// The empty dictionary is registered before the loop, so the type always has an entry even
        /// when no languages are configured.
        /// </summary>
        private void GetParamLanguage(AssetBundleManager.AssetType type, string param)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            AssetParamLanguage[type] = result;
            foreach (string languageId in UsedLanguageList)
            {
                // For param "localization_base_bundle" and language "en" the key looked up is
                // "localization_base_bundle[en]".
                string configParam = ConfigParam(param, languageId);
                if (!Dictionary.ContainsKey(configParam))
                {
                    throw new Exception(String.Format("There is no param {0}", configParam.Envelope()));
                }
                result[languageId] = Dictionary[configParam].FirstOrDefault();
            }
        }

        public bool Inited()
        {
            return true;
        }

        /// <summary>
        /// Throws InvalidOperationException when UsedLanguageList is empty.
        /// </summary>
        public string GetDefaultLanguageId()
        {
            return UsedLanguageList.First();
        }

        /// <summary>
        /// Builds the per-language key as param[languageId], e.g. "music[de]" for param "music" and
        /// language "de".
        /// </summary>
        public static string ConfigParam(string param, string languageId)
        {
            return String.Format("{0}[{1}]", param, languageId);
        }

        /// <summary>
        /// PlatformType.None has no string form and throws.
        /// </summary>
        public static string PlatformToString(PlatformType platformType)
        {
            switch (platformType)
            {
                case PlatformType.Osx:
                    return OsxPlatformValue;
                case PlatformType.OsxSteam:
                    return OsxSteamPlatformValue;
                case PlatformType.OsxVk:
                    return OsxVkPlatformValue;
                case PlatformType.Windows:
                    return WindowsPlatformValue;
                case PlatformType.WindowsSteam:
                    return WindowsSteamPlatformValue;
                case PlatformType.WindowsVk:
                    return WindowsVkPlatformValue;
                default:
                    throw new Exception();
            }
        }

        public static PlatformType StringToPlatformType(string platform)
        {
            switch (platform)
            {
                case OsxPlatformValue:
                    return PlatformType.Osx;
                case OsxSteamPlatformValue:
                    return PlatformType.OsxSteam;
                case OsxVkPlatformValue:
                    return PlatformType.OsxVk;
                case WindowsPlatformValue:
                    return PlatformType.Windows;
                case WindowsSteamPlatformValue:
                    return PlatformType.WindowsSteam;
                case WindowsVkPlatformValue:
                    return PlatformType.WindowsVk;
                default:
                    throw new Exception();
            }
        }

        public bool ExistLanguage(string languageId)
        {
            return UsedLanguageList.Contains(languageId);
        }
    }
}
