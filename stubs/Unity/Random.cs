// Engine stand-in: UnityEngine.Random.
namespace UnityEngine {
	public static class Random {
		static readonly System.Random rng = new System.Random();

		public static int Range(int min, int max) { lock (rng) return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { lock (rng) return min + (float)rng.NextDouble() * (max - min); }
		public static float value { get { return Range(0f, 1f); } }
	}
}
