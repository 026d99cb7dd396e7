// Stand-in for Unity's UnityEngine.Random (the engine is not available here): seedable random numbers with Unity's Range rules (int max exclusive, float max inclusive).
namespace UnityEngine
{
	public static class Random
	{
		static int _seed = System.Environment.TickCount;
		static System.Random rng = new System.Random(_seed);

		/// <summary>Setting the seed restarts the sequence, so runs with the same seed repeat.</summary>
		public static int seed
		{
			get { return _seed; }
			set { _seed = value; rng = new System.Random(value); }
		}

		public static float value { get { return (float)rng.NextDouble(); } }

		public static int Range(int min, int max) { return max > min ? rng.Next(min, max) : min; }

		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}
}
