// Stand-in for Unity's UnityEngine.Random (game random numbers): not the real engine.
namespace UnityEngine
{
    /// <summary>
    /// Random numbers from one shared generator.
    /// </summary>
    public static class Random
    {
        private static System.Random generator = new System.Random();

        /// <summary>
        /// A float in 0..1, both ends included.
        /// </summary>
        public static float value => generator.Next(0, (1 << 24) + 1) / (float)(1 << 24);

        /// <summary>
        /// A float in min..max, both ends included.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        /// <summary>
        /// An int from min up to but not including max (min when max is not above it).
        /// </summary>
        public static int Range(int min, int max)
        {
            return max > min ? generator.Next(min, max) : min;
        }
    }
}
