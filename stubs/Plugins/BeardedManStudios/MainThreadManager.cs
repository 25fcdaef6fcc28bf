// Stand-in for Forge Networking's MainThreadManager: hands work to the main thread through UnityMainThreadDispatcher.
using System;

namespace BeardedManStudios.Forge.Networking.Unity
{
	public static class MainThreadManager
	{
		public static void Run(Action action)
		{
			UnityMainThreadDispatcher.Instance().Enqueue(action);
		}
	}
}
