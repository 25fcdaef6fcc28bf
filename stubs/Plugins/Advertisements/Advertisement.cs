// Stand-in for Unity Ads (UnityEngine.Advertisements): no ads are ever ready, so Show does nothing.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool isSupported { get { return false; } }
		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId, bool testMode = false)
		{
			isInitialized = true;
		}

		public static bool IsReady(string placementId = null)
		{
			return false;
		}

		public static void Show(string placementId = null)
		{
		}
	}
}
