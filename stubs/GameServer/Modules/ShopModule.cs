// Part of the stand-in game server (stubs/GameServer): the shop list (1001 over HTTP).
using Newtonsoft.Json.Linq;

namespace GameServer {
	public class ShopModule : IModule {
		public void Register(Server server) {
			server.OnHttp(Mid.INAPP_EXCHANGE_RATE, args => Reply.Ok(Mid.INAPP_EXCHANGE_RATE).With("list", new JArray(
				Tab(1, "Viettel", 10000, 20000, 50000, 100000),
				Tab(2, "Mobifone", 10000, 20000, 50000, 100000),
				Tab(3, "Store", 22000, 45000))));
		}

		static JObject Tab(int type, string name, params long[] prices) {
			JArray items = new JArray();
			for (int i = 0; i < prices.Length; i++)
				items.Add(new JObject { ["id"] = type * 10 + i + 1, ["money"] = prices[i], ["virtualAmt"] = prices[i] * 10, ["rate"] = type == 3 ? 0 : 10 });
			return new JObject { ["type"] = type, ["name"] = name, ["items"] = items };
		}
	}
}
