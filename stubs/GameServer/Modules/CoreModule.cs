// Part of the stand-in game server (stubs/GameServer): config (1506, TCP and HTTP) and keep-alive ping (97).
using Newtonsoft.Json.Linq;

namespace GameServer {
	public class CoreModule : IModule {
		public void Register(Server server) {
			server.On(Mid.LOAD_CONFIG, (s, req) => Reply.One(server.Config.ToReply()));
			server.OnHttp(Mid.LOAD_CONFIG, args => server.Config.ToReply());
			server.On(Mid.PING, (s, req) => Reply.One(Reply.Ok(Mid.PING)));
		}
	}
}
