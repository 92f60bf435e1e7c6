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

		public static Vector2 insideUnitCircle
		{
			get
			{
				double a = s_Rng.NextDouble() * 2.0 * Math.PI, r = Math.Sqrt(s_Rng.NextDouble());
				return new Vector2((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)));
			}
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 p = new Vector3((float)(s_Rng.NextDouble() * 2.0 - 1.0), (float)(s_Rng.NextDouble() * 2.0 - 1.0), (float)(s_Rng.NextDouble() * 2.0 - 1.0));
					if (p.sqrMagnitude <= 1f) return p;
				}
			}
		}
	}
}
