// Stand-in for the Unity engine (UnityEngine): Random, one seeded generator so runs repeat.
namespace UnityEngine
{
	public static class Random
	{
		const int Steps = 1 << 24;
		static System.Random generator = new System.Random(0);

		// Host/test hook: restarts the sequence.
		public static void Seed(int seed) { generator = new System.Random(seed); }

		// 0..1, both ends included.
		public static float value { get { return generator.Next(Steps + 1) / (float)Steps; } }

		// Both ends included; min > max gives a value between them as well.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// max excluded; min == max gives min; min > max gives a value in (max, min].
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max) return generator.Next(min, max);
			return max + 1 + generator.Next(min - max);
		}
	}
}
