// Stand-in for the Unity engine: Random (System.Random underneath; Host.Reset seeds it the same way each time).
namespace UnityEngine
{
    public static class Random
    {
        internal static System.Random rnd = new System.Random();

        public static float Range(float min, float max) => min + (float)rnd.NextDouble() * (max - min);
        public static int Range(int min, int max) => max > min ? rnd.Next(min, max) : min;
    }
}
