// Stand-in for Unity's application, time, screen and input (Unity is the host and is not rebuilt): folders on disk, a fixed 1920x1080 desktop, a clock moved by the player loop, no keys or mouse buttons pressed.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath => PlayerLoop.AssetsPath;

        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

        // The folder PROGRAM_PERSISTENT_DATA names, by default <system temp>/Program/persistent; created on first use.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PROGRAM_PERSISTENT_DATA");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Path.GetTempPath(), "Program", "persistent");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        // Ends the player loop after the current frame.
        public static void Quit() => PlayerLoop.Quit();

        // No browser here: the address is logged.
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }

        internal static void Advance(float seconds)
        {
            deltaTime = seconds;
            time += seconds;
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public sealed class Display
    {
        private Display() { }

        public static Display main { get; } = new Display();

        public int systemWidth => 1920;
        public int systemHeight => 1080;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; private set; } = true;

        // The desktop's own mode.
        public static Resolution[] resolutions => new[] { new Resolution { width = 1920, height = 1080 } };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class SystemInfo
    {
        public static string operatingSystem => Environment.OSVersion.ToString();

        // Stable for this machine and user.
        public static string deviceUniqueIdentifier =>
            Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
    }

    // Nothing is cached and the cache is always ready.
    public static class Caching
    {
        public static bool ready => true;
    }

    // No keyboard or mouse here: nothing is ever pressed.
    public static class Input
    {
        public static Vector3 mousePosition => Vector3.zero;

        public static bool GetKey(KeyCode key) => false;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetMouseButton(int button) => false;
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;
    }

    // Only the keys the game names; the numbers are Unity's.
    public enum KeyCode
    {
        Return = 13,
        A = 97,
        B = 98,
        C = 99,
        E = 101,
        H = 104,
        P = 112,
        T = 116,
        F1 = 282,
        F3 = 284,
        F5 = 286
    }
}
