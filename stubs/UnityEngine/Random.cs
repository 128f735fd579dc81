// Stand-in for the Unity engine: Random.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _random = new System.Random();


        /// <summary>An int in [minInclusive, maxExclusive), or minInclusive when the range is empty.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive <= minInclusive ? minInclusive : _random.Next(minInclusive, maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)_random.NextDouble() * (maxInclusive - minInclusive);
        }
    }
}
