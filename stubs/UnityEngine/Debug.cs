// Stand-in for Unity's Debug log (Unity is the host and is not rebuilt): writes to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        internal static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }
}
