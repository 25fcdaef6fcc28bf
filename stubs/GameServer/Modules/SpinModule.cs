// Part of the stand-in game server (stubs/GameServer): the lucky spin, spins left (1811) and a spin's
// coins (1810: one of the wheel's prizes, added to the player's money).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameServer {
	public class SpinModule : IModule {
		public static readonly long[] Prizes = { 1000, 5000, 10000, 20000, 50000, 100000 };
		public int SpinsPerDay = 3;
		public readonly Dictionary<int, int> Used = new Dictionary<int, int>();

		public void Register(Server server) {
			server.On(Mid.GET_SPIN_COUNT, (s, req) => {
				Account me = AccountModule.Of(s);
				if (me == null) return Reply.One(Reply.Fail(Mid.GET_SPIN_COUNT, "Bạn chưa đăng nhập."));
				int left = Left(me);
				return Reply.One((left > 0 ? Reply.Ok(Mid.GET_SPIN_COUNT) : Reply.Notice(Mid.GET_SPIN_COUNT, "Bạn đã hết lượt quay hôm nay.")).With("round", left));
			});
			server.On(Mid.FREE_COIN, (s, req) => {
				Account me = AccountModule.Of(s);
				long money = (long?)req["money"] ?? 0;
				if (me == null || Left(me) <= 0) return Reply.One(Reply.Fail(Mid.FREE_COIN, "Bạn đã hết lượt quay hôm nay."));
				if (!Prizes.Contains(money)) return Reply.One(Reply.Fail(Mid.FREE_COIN, "Phần thưởng không hợp lệ."));
				int used;
				Used.TryGetValue(me.Uid, out used);
				Used[me.Uid] = used + 1;
				me.Money += money;
				return Reply.One(Reply.Ok(Mid.FREE_COIN).With("30", me.Money).With("msg", "Chúc mừng bạn nhận được " + money.ToString("#,0", CultureInfo.InvariantCulture) + " " + server.Config.Currency + "."));
			});
		}

		public int Left(Account a) {
			int used;
			Used.TryGetValue(a.Uid, out used);
			return System.Math.Max(0, SpinsPerDay - used);
		}
	}
}
