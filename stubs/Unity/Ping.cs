// Engine stand-in: UnityEngine.Ping; completes at once with time 0 and sends nothing (a test may set Answers false: then it never completes and its time is -1, as a ping that gets no reply).
namespace UnityEngine {
	public sealed class Ping {
		public static bool Answers = true;

		public Ping(string address) { }

		public bool isDone { get { return Answers; } }
		public int time { get { return Answers ? 0 : -1; } }
	}
}
