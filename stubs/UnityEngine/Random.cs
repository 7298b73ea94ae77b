// Stand-in for UnityEngine.Random: Range with an exclusive int maximum and an inclusive float one.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) => rng = new System.Random(seed);

        public static float value => (float)rng.NextDouble();

        public static int Range(int min, int max) => min < max ? rng.Next(min, max) : min;

        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }
}
