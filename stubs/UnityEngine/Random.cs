// Stand-in for the Unity engine's Random: a seedable source of random numbers, ranges and points.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static int s_Seed = Environment.TickCount;
		static System.Random s_Rng = new System.Random(s_Seed);

		public static int seed
		{
			get { return s_Seed; }
			set { s_Seed = value; s_Rng = new System.Random(value); }
		}

		public static float value { get { return (float)(s_Rng.Next() / (double)(int.MaxValue - 1)); } }

		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max)
		{
			if (min < max) return (int)(min + (long)(s_Rng.NextDouble() * ((long)max - min)));
			if (min > max) return (int)(min - (long)(s_Rng.NextDouble() * ((long)min - max)));
			return min;
		}
	}
}
