// Stand-in for UnityEngine.Time: frames are 1/30 s of simulated time (run as fast as they go),
// scaled by timeScale for game time.
namespace UnityEngine
{
    public static class Time
    {
        const float Step = 1f / 30f;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time => (float)Engine.clock;
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Restart()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0;
            frameCount = 0;
        }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Step;
            deltaTime = Step * timeScale;
            realtimeSinceStartup += Step;
            Engine.clock += deltaTime;
        }
    }
}
