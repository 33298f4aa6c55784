using System;
using System.IO;

namespace Program.Tests
{
    /// <summary>
    /// Finds the checkout's shipped Assets folder from the test's output folder.
    /// </summary>
    public static class TestPaths
    {
        public static readonly string Root = FindRoot();
        public static readonly string Assets = Path.Combine(Root, "Assets") + "/";
        public static readonly string DataBase = Assets + "Resources/DataBase/";

        private static string FindRoot()
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Program.sln")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            return dir;
        }
    }
}
