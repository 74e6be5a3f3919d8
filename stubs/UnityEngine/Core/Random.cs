// Stand-in for the engine's Random: real pseudo-random numbers from a fixed seed, so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random _source = new System.Random(12345);

        /// <summary>A number in [0, 1], both ends included.</summary>
        public static float value => (float)(_source.Next(0, 16777217) / 16777216.0);

        /// <summary>A float in [minInclusive, maxInclusive].</summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        /// <summary>An int in [minInclusive, maxExclusive); min when both are equal, (max, min] when reversed.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive == minInclusive)
            {
                return minInclusive;
            }
            return maxExclusive > minInclusive ? _source.Next(minInclusive, maxExclusive) : _source.Next(maxExclusive + 1, minInclusive + 1);
        }

        public static int RandomRange(int min, int max) => Range(min, max);

        /// <summary>A point inside the circle of radius 1, evenly spread over its area.</summary>
        public static Vector2 insideUnitCircle
        {
            get
            {
                var angle = (float)(_source.NextDouble() * 2.0 * System.Math.PI);
                var radius = Mathf.Sqrt((float)_source.NextDouble());
                return new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
            }
        }
    }
}
