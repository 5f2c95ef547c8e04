// Stand-in for Unity's UnityEngine.Random (engine not available here): one shared System.Random.
namespace UnityEngine
{
	public static class Random
	{
		static int currentSeed = System.Environment.TickCount;
		static System.Random generator = new System.Random(currentSeed);

		// max is excluded; an empty range gives min.
		public static int Range(int min, int max)
		{
			return max > min ? generator.Next(min, max) : min;
		}

		// Both ends included.
		public static float Range(float min, float max)
		{
			double t = generator.Next() / (double)(int.MaxValue - 1);
			return (float)(min + (max - min) * t);
		}
	}
}
