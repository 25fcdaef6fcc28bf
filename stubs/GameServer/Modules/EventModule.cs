// Part of the stand-in game server (stubs/GameServer): the events list (92 over HTTP).
using Newtonsoft.Json.Linq;

namespace GameServer {
	public class EventModule : IModule {
		public readonly JArray Events = new JArray(
			new JObject { ["id"] = 1, ["comment"] = "Nạp thẻ lần đầu tặng thêm 10%.", ["date"] = "01/08/2026" },
			new JObject { ["id"] = 2, ["comment"] = "Đua top tuần nhận thẻ cào.", ["date"] = "03/08/2026" });

		public void Register(Server server) {
			server.OnHttp(Mid.EVENT_NEWS, args => Reply.Ok(Mid.EVENT_NEWS).With("list", Events));
		}
	}
}
