// Part of the stand-in game server (stubs/GameServer): the cash-out prizes (1800, after the cash-out
// notice of mid 33) and the cash-out request (1801), paid from the account's money.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer {
	public class CashOutModule : IModule {
		public string Notice = "Phần quà được gửi trong vòng 24 giờ.";
		public readonly JArray Prizes = new JArray(Prize(1, "Thẻ cào 10.000", 12000), Prize(2, "Thẻ cào 30.000", 36000), Prize(3, "Thẻ cào 100.000", 120000));

		public void Register(Server server) {
			server.On(Mid.LIST_CASH_OUT, (s, req) => new[] { Reply.Ok(Mid.NOTIFI_CASH_OUT).With("msg", Notice), Reply.Ok(Mid.LIST_CASH_OUT).With("list", Prizes) });
			server.On(Mid.ITEM_CASH_OUT, (s, req) => {
				Account account = AccountModule.Of(s);
				JToken prize = Prizes.FirstOrDefault(p => (int)p["id"] == (int)req["id"]);
				if (account == null || prize == null)
					return Reply.One(Reply.Fail(Mid.ITEM_CASH_OUT, "Phần quà không tồn tại."));
				long price = (long)prize["price"];
				if (account.Money < price)
					return Reply.One(Reply.Fail(Mid.ITEM_CASH_OUT, "Bạn không đủ " + server.Config.Currency + " để đổi phần quà này."));
				account.Money -= price;
				return Reply.One(Reply.Ok(Mid.ITEM_CASH_OUT).With("30", account.Money).With("msg", "Bạn đã đổi " + prize["name"] + " thành công."));
			});
		}

		static JObject Prize(int id, string name, long price) {
			return new JObject { ["id"] = id, ["name"] = name, ["price"] = price, ["url"] = "" };
		}
	}
}
