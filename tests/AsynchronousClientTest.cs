using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

/// <summary>
/// xUnit runs one collection's tests one at a time, which the static events and Server.Log need.
/// </summary>
[Collection ("Player")]
public class AsynchronousClientTest {
	[Fact]
	public void TheClientProgramEndsWithNoServerAndSendsItsFramedRequestAndEndsWhenTheServerCloses ()
	{
		Assert.True (Task.Run (() => AsynchronousClient.Main (new[] { "127.0.0.1" })).Wait (5000));
		// The program's events are static, and the run above left them set.
		foreach (string name in new[] { "connectDone", "sendDone", "receiveDone" }) {
			((ManualResetEvent)typeof (AsynchronousClient).GetField (name, BindingFlags.NonPublic | BindingFlags.Static).GetValue (null)).Reset ();
		}
		StringWriter log = new StringWriter ();
		GameServer.Server.Log = TextWriter.Synchronized (log);
		GameServer.Server server = new GameServer.Server (0, 0, 8868);
		server.Start ();
		try {
			Assert.Equal (0, AsynchronousClient.Main (new[] { "127.0.0.1" }));
			Assert.Contains ("AsynchronousClient request: { \"req\":[{\"0\":1,\"a\":\"demo_user\"", log.ToString ());
		} finally {
			// In finally, so a failed assertion still stops the server.
			server.Stop ();
		}
	}
}
