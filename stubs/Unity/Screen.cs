// Engine stand-in: UnityEngine.Screen (a fixed 1280x720 window) and SleepTimeout.
namespace UnityEngine {
	public static class Screen {
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
