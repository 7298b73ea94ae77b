// Stand-in for UnityEngine.Debug: errors and warnings go to stderr; plain logs only when GAME_LOG is set.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_LOG"))) Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }
}
