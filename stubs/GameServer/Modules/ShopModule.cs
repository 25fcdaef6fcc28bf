// Part of the stand-in game server (stubs/GameServer): the shop list (1001 over HTTP) and the card
// top-up (1601), whose payment check answers unpaid unless a test sets CardPaid.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer {
	public class ShopModule : IModule {
		// The face value the payment check confirms for a card: 0, unpaid, unless a test sets it.
		public long CardPaid;

		// Tab type 0 is the store; the others are card types.
		readonly JObject[] tabs = {
			Tab(1, "Viettel", 10000, 20000, 50000, 100000),
			Tab(2, "Mobifone", 10000, 20000, 50000, 100000),
			Tab(0, "Store", 22000, 45000) };

		public void Register(Server server) {
			server.OnHttp(Mid.INAPP_EXCHANGE_RATE, args => Reply.Ok(Mid.INAPP_EXCHANGE_RATE).With("list", new JArray(tabs)));
			server.On(Mid.CHARGE_CARD, (s, req) => {
				Account account = AccountModule.Of(s);
				int type = (int)req["t"];
				JToken item = tabs.Where(t => type != 0 && (int)t["type"] == type).SelectMany(t => t["items"]).FirstOrDefault(i => (long)i["money"] == CardPaid);
				if (account == null || item == null)
					return Reply.One(Reply.Fail(Mid.CHARGE_CARD, "Thẻ không hợp lệ hoặc chưa được thanh toán."));
				long add = (long)item["virtualAmt"] * (100 + (int)item["rate"]) / 100;
				account.Money += add;
				return Reply.One(Reply.Ok(Mid.ADD_MONEY).With("30", account.Money).With("msg", "Nạp thẻ thành công, bạn nhận được " + add + " " + server.Config.Currency + "."));
			});
		}

		static JObject Tab(int type, string name, params long[] prices) {
			JArray items = new JArray();
			for (int i = 0; i < prices.Length; i++)
				items.Add(new JObject { ["id"] = type * 10 + i + 1, ["money"] = prices[i], ["virtualAmt"] = prices[i] * 10, ["rate"] = type == 0 ? 0 : 10 });
			return new JObject { ["type"] = type, ["name"] = name, ["items"] = items };
		}
	}
}
