// Stand-in for Forge Networking's BeardedManStudios.Threading.Task: runs an action on a background thread after a delay.
using System;
using System.Threading;

namespace BeardedManStudios.Threading
{
	public static class Task
	{
		public static void Run(Action expression, int delayOrSleep = 0)
		{
			if (expression == null)
				return;
			Thread thread = new Thread(() =>
			{
				try
				{
					if (delayOrSleep > 0)
						Thread.Sleep(delayOrSleep);
					expression();
				}
				catch (ThreadAbortException)
				{
				}
				catch (Exception e)
				{
					UnityEngine.Debug.LogException(e);
				}
			});
			thread.IsBackground = true;
			thread.Name = "BeardedManStudios.Task";
			thread.Start();
		}
	}
}
