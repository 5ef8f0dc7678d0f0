// Stand-in for UnityEngine.Random: a seeded System.Random, so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        private static int _seed;
        /// <summary>
        /// Every run starts from seed 0 and seed reads 0 until set, whereas Unity seeds its
        /// generator randomly at startup; numbers come from System.Random, so a given seed yields a
        /// different sequence than Unity's own generator.
        /// </summary>
        private static System.Random _rng = new System.Random(0);

        public static int seed
        {
            get { return _seed; }
            set
            {
                _seed = value;
                _rng = new System.Random(value);
            }
        }

        // 0..1, both ends included.
        public static float value
        {
            get { return (float)(_rng.Next(0, 16777217) / 16777216.0); }
        }

        // Float range: min and max both included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // Int range: max excluded; max <= min gives values in (max, min].
        public static int Range(int min, int max)
        {
            if (min < max)
            {
                return (int)(min + (long)(_rng.NextDouble() * ((long)max - min)));
            }
            if (min > max)
            {
                return (int)(min - (long)(_rng.NextDouble() * ((long)min - max)));
            }
            return min;
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f)
                    {
                        return p;
                    }
                }
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    Vector2 p = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f)
                    {
                        return p;
                    }
                }
            }
        }
    }
}
