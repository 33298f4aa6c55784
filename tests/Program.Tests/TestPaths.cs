using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

// The game keeps process-wide state (the player loop, settings files), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    /// <summary>
    /// Finds the checkout's shipped Assets folder from the test's output folder, and gives each
    /// test that writes settings a fresh persistent data folder.
    /// </summary>
    public static class TestPaths
    {
        public static readonly string Root = FindRoot();
        public static readonly string Assets = Path.Combine(Root, "Assets") + "/";
        public static readonly string DataBase = Assets + "Resources/DataBase/";

        static TestPaths()
        {
            UnityEngine.PlayerLoop.AssetsPath = Assets;
        }

        /// <summary>
        /// Points Application.persistentDataPath at a new empty folder and returns it.
        /// </summary>
        public static string FreshPersistentData()
        {
            string path = Path.Combine(Path.GetTempPath(), "Program.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            Environment.SetEnvironmentVariable("PROGRAM_PERSISTENT_DATA", path);
            return path;
        }

        /// <summary>
        /// The checkout the tests were built from.
        /// </summary>
        private static string FindRoot()
        {
            return Path.GetFullPath(typeof(TestPaths).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "Root").Value);
        }
    }
}
