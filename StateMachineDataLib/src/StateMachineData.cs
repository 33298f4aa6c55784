/*
 * Builds and holds the services shared by all states, in the dependency order set in the
 * constructor, and forwards the per-frame update to them. Game data (database, levels, palette,
 * profiles and the sound manager) lives in a separate Data object that exists only after InitData
 * runs. The properties that expose it, and SwitchLanguage, need that call first, while OnUpdate
 * skips the sound update until then.
 */
using System;
using DataBaseLib;
using GuiLib;

namespace StateMachineDataLib
{
    public class StateMachineData
    {
        public readonly Random Random;
        public readonly IResourceLoader StreamingAssetsLoader;
        public readonly ResourceReferenceManager ResourceReferenceManager;
        public readonly ApplicationConfig ApplicationConfig;
        public readonly SettingsManager SettingsManager;
        public readonly LogMessager LogMessager;
        public readonly CheatManager CheatManager;
        public readonly IResourceLoader ResourceLoader;
        public readonly FocusManager FocusManager;
        public readonly PurchaseManager PurchaseManager;
        public readonly AssetBundleManager AssetBundleManager;
        public readonly PlatformController PlatformController;

        /// <summary>
        /// Null until InitData runs; the forwarding properties below throw NullReferenceException
        /// before then.
        /// </summary>
        public Data Data;

        public StateMachineData()
        {
            // Comes first because the resource loader and the Vk platform controller take it.
            LogMessager = new LogMessager();
            StreamingAssetsLoader = new SystemResourceLoader(UnityEngine.Application.streamingAssetsPath + "/");
            Random = new Random();
            ResourceReferenceManager = new ResourceReferenceManager();
            // The streaming-assets loader has to exist before this line, since the config text is
            // read from config.txt through it.
            ApplicationConfig = new ApplicationConfig(StreamingAssetsLoader.ReadAllText("config.txt"));
            ResourceLoader = new UnityResourceLoader(string.Empty, LogMessager);
            AssetBundleManager = new AssetBundleManager(ApplicationConfig);
            PlatformController = CreatePlatformController(LogMessager, ApplicationConfig);
            // The default language comes from both the config and the platform controller, so the
            // controller must be built first.
            SettingsManager = new SettingsManager(ApplicationConfig.GetDefaultLanguageId(), PlatformController.GetDefaultLanguageId(), ApplicationConfig);
            CheatManager = new CheatManager();
            FocusManager = new FocusManager();
            PurchaseManager = new PurchaseManager();

            PromoService.Create(ApplicationConfig);
        }

        public SoundManager SoundManager
        {
            get { return Data.SoundManager; }
        }

        public DataBase DataBase
        {
            get { return Data.DataBase; }
        }

        public LevelDataBase LevelDataBase
        {
            get { return Data.LevelDataBase; }
        }

        public PaletteData PaletteData
        {
            get { return Data.PaletteData; }
        }

        public ProfileManager ProfileManager
        {
            get { return Data.ProfileManager; }
        }

        public void OnFrameStart()
        {
        }

        /// <summary>
        /// Runs asset bundles, logging, cheats, sound and the platform in that order each frame.
        /// </summary>
        public void OnUpdate(float elapse)
        {
            AssetBundleManager.OnUpdate();
            LogMessager.OnUpdate();
            CheatManager.OnUpdate(elapse);
            SoundManagerOnUpdate(elapse);
            PlatformController.OnUpdate();
        }

        public void OnFrameEnd()
        {
        }

        /// <summary>
        /// Steam for WindowsSteam, the Vk controller for both Vk platforms, and an empty controller
        /// for any other platform.
        /// </summary>
        private PlatformController CreatePlatformController(LogMessager logMessager, ApplicationConfig applicationConfig)
        {
            switch (applicationConfig.Platform)
            {
                case ApplicationConfig.PlatformType.WindowsSteam:
                    return new SteamPlatformController(ApplicationConfig);
                case ApplicationConfig.PlatformType.WindowsVk:
                case ApplicationConfig.PlatformType.OsxVk:
                    return new VkPlatformController(logMessager, ApplicationConfig);
                default:
                    return new EmptyPlatformController();
            }
        }

        public void InitData()
        {
            // Each call makes a new Data and replaces the previous one; the shared Random and
            // services are passed in.
            Data = new Data(ApplicationConfig, ResourceLoader, AssetBundleManager, LogMessager, SettingsManager, Random);
        }

        public void SoundManagerOnUpdate(float elapse)
        {
            // This check lets OnUpdate run safely before InitData.
            if (Data != null)
            {
                SoundManager.OnUpdate(elapse);
            }
        }

        public void OnApplicationQuit()
        {
            LogMessager.OnApplicationQuit();
        }

        public void SwitchLanguage(string languageId)
        {
            Data.SwitchLanguage(languageId);
        }
    }
}
