// Engine stand-in: UnityEngine.Ping; completes at once with time 0 and sends nothing.
namespace UnityEngine {
	public sealed class Ping {
		public Ping(string address) { }

		public bool isDone { get { return true; } }
		public int time { get { return 0; } }
	}
}
