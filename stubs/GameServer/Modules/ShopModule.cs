// Part of the stand-in game server (stubs/GameServer): the shop list (1001 over HTTP), the card
// top-up (1601) and the store purchase check (verifyInAppUrl), whose payment checks answer unpaid
// unless a test sets CardPaid or StorePaid.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer {
	public class ShopModule : IModule {
		// The face value the payment check confirms for a card: 0, unpaid, unless a test sets it.
		public long CardPaid;
		// Whether the payment check confirms a store purchase: false, unpaid, unless a test sets it.
		public bool StorePaid;
		Server server;

		// Tab type 0 is the store; the others are card types.
		readonly JObject[] tabs = {
			Tab(1, "Viettel", 10000, 20000, 50000, 100000),
			Tab(2, "Mobifone", 10000, 20000, 50000, 100000),
			Tab(0, "Store", 22000, 45000) };

		public void Register(Server server) {
			this.server = server;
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

		// The store purchase of the config's verifyInAppUrl: the store tab's item productId credited to uid once paid.
		public JObject VerifyPurchase(IDictionary<string, string> args) {
			string uid, productId;
			args.TryGetValue("uid", out uid);
			args.TryGetValue("productId", out productId);
			lock (server.Sync) {
				Account account = server.Module<AccountModule>().Accounts.FirstOrDefault(a => a.Uid.ToString() == uid);
				JToken item = tabs.Where(t => (int)t["type"] == 0).SelectMany(t => t["items"]).FirstOrDefault(i => i["id"].ToString() == productId);
				if (account == null || item == null || !StorePaid)
					return Reply.Fail(Mid.ADD_MONEY, "Giao dịch không hợp lệ hoặc chưa được thanh toán.");
				long add = (long)item["virtualAmt"];
				account.Money += add;
				return Reply.Ok(Mid.ADD_MONEY).With("money", account.Money).With("msg", "Mua thành công, bạn nhận được " + add + " " + server.Config.Currency + ".");
			}
		}

		static JObject Tab(int type, string name, params long[] prices) {
			JArray items = new JArray();
			for (int i = 0; i < prices.Length; i++)
				items.Add(new JObject { ["id"] = type * 10 + i + 1, ["money"] = prices[i], ["virtualAmt"] = prices[i] * 10, ["rate"] = type == 0 ? 0 : 10 });
			return new JObject { ["type"] = type, ["name"] = name, ["items"] = items };
		}
	}
}
