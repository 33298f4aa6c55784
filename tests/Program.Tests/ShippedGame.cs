using DataBaseLib;
using StateMachineDataLib;

namespace Program.Tests
{
    /// <summary>
    /// Joins the game's own loaders over the shipped Assets folder the way StateMachineData and
    /// Data join them, without the engine content (prefabs) those two classes also create.
    /// </summary>
    public static class ShippedGame
    {
        public static readonly string StreamingAssets = TestPaths.Assets + "StreamingAssets/";

        static ShippedGame()
        {
            // Touching TestPaths points the Unity stand-in at the shipped Assets folder.
            UnityEngine.PlayerLoop.AssetsPath = TestPaths.Assets;
        }

        public static ApplicationConfig Config()
        {
            return new ApplicationConfig(new SystemResourceLoader(StreamingAssets).ReadAllText("config.txt"));
        }

        /// <summary>
        /// Runs the bundle manager's load sequence to its end, as the player loop's updates do.
        /// </summary>
        public static AssetBundleManager Bundles(ApplicationConfig config)
        {
            AssetBundleManager assetBundleManager = new AssetBundleManager(config);
            assetBundleManager.Init();
            for (int frame = 0; frame < 100 && !assetBundleManager.Inited; frame++)
            {
                assetBundleManager.OnUpdate();
            }
            return assetBundleManager;
        }

        public static DataBase DataBase()
        {
            return new DataBase("DataBase/", new UnityResourceLoader(string.Empty, new LogMessager()), true);
        }

        /// <summary>
        /// The level and palette loader as Data builds it: saved files in the persistent data
        /// folder first, then the bundle.
        /// </summary>
        static IResourceLoader LevelLoader(AssetBundleManager assetBundleManager)
        {
            return new AlternativeResourceLoader(new SystemResourceLoader(UnityEngine.Application.persistentDataPath + "/"),
                new AssetBundleResourceLoader(assetBundleManager, AssetBundleManager.AssetType.LevelDataBase));
        }

        public static LevelDataBase Levels(AssetBundleManager assetBundleManager)
        {
            return new LevelDataBase(LevelLoader(assetBundleManager), string.Empty);
        }

        public static PaletteData Palette(AssetBundleManager assetBundleManager)
        {
            return new PaletteData(LevelLoader(assetBundleManager), "palette.txt");
        }
    }
}
