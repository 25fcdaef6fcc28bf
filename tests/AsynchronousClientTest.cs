using System.IO;
using Xunit;

[Collection ("Player")]
public class AsynchronousClientTest {
	[Fact]
	public void TheClientProgramSendsItsFramedRequestAndEndsWhenTheServerCloses ()
	{
		StringWriter log = new StringWriter ();
		GameServer.Server.Log = TextWriter.Synchronized (log);
		GameServer.Server server = new GameServer.Server (0, 0, 8868);
		server.Start ();
		try {
			Assert.Equal (0, AsynchronousClient.Main (new[] { "127.0.0.1" }));
			Assert.Contains ("AsynchronousClient request: { \"req\":[{\"0\":1,\"a\":\"demo_user\"", log.ToString ());
		} finally {
			server.Stop ();
		}
	}
}
