// Stand-in for the device and the renderer: the player's typed commands and a text print of the screen.
namespace UnityEngine
{
    public static class Host
    {
        public static bool Quit;

        public static string Start()
        {
            return "started";
        }

        public static string Run(string line)
        {
            if (line.Trim() == "quit") { Quit = true; return "bye"; }
            return "unknown command: " + line;
        }
    }
}
