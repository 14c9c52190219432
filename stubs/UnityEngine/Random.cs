// Stand-in for the Unity engine (headless): Random.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static int s_Seed = Environment.TickCount;
		private static System.Random s_Rng = new System.Random(s_Seed);

		public static int seed
		{
			get => s_Seed;
			set { s_Seed = value; s_Rng = new System.Random(value); }
		}

		// Inclusive of both 0 and 1, in steps of 2^-24.
		public static float value => s_Rng.Next(0x1000001) / 16777216f;

		public static float Range(float min, float max) => min + (max - min) * value;
		public static int Range(int min, int max) => max <= min ? min : s_Rng.Next(min, max);
	}
}
