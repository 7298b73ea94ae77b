// Stand-in for UnityEngine.Application, SystemInfo, Screen and Resources: the device this runs on.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string version => "1.0";
        public static bool isPlaying => true;

        // $GAME_SAVE_DIR, else ./save; created when first asked for.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
                dir = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "save" : dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void Quit() => Host.Quit = true;
    }

    public static class SystemInfo
    {
        public static string deviceModel => "Console";
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Resources
    {
        public static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        // Art is made on demand and never cached here, so there is nothing to unload.
        public static void UnloadUnusedAssets() { }
    }
}
