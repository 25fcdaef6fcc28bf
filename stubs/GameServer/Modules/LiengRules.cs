// Part of the stand-in game server (stubs/GameServer): Lieng (game 13) at the table, plain rules. Each seat is dealt three cards
// (1112 with the antes taken, the order and who begins) and the one bet round (XiToLiengBetting) ends the match: the best hand
// takes the pot (1114 with the hands). Hands rank three of a kind (A highest), then three in sequence (A-2-3 lowest, Q-K-A
// highest), then three face cards (J, Q, K), then points (the last digit of the sum, A 1, 10 and faces 0), the top card
// breaking ties.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer {
	public class LiengRules : XiToLiengBetting {
		public override bool Serves(int gameId) { return gameId == 13; }

		public override void Deal(Table t) {
			Match m = NewMatch(t, 3, 3);
			Seat first = StartRound(t, m);
			JArray order = new JArray(m.Cards.Keys.Select(x => new JObject { ["id"] = x.Account.Uid }));
			JArray cash = new JArray(m.Cards.Keys.Select(x => new JObject { ["uid"] = x.Account.Uid, ["30"] = x.Account.Money }));
			foreach (Seat seat in m.Cards.Keys)
				Tables.Send(seat, Reply.Ok(Mid.GET_POKER).With("matchNum", t.MatchNum).With("22", m.Pot).With("11", Join(seat.Hand)).With("33", cash)
					.With("begin_uid", first == null ? 0 : first.Account.Uid).With("28", first == null ? 0 : Call(m, first))
					.With("29", first == null ? 0 : first.Account.Money).With("order", order));
			if (first != null) Tables.Turn(t, first);
			else Tables.Later(t, () => Showdown(t, m));
		}

		protected override void RoundOver(Table t, Match m) { Showdown(t, m); }

		protected override long Score(List<int> cards) {
			List<int> v = cards.Select(Value).OrderByDescending(x => x).ToList();
			if (v[0] == v[2]) return 4000 + v[0];
			if (v[0] - v[2] == 2 && v[1] == v[0] - 1) return 3000 + v[0];
			if (v.SequenceEqual(new[] { 14, 3, 2 })) return 3000 + 3;
			if (v[2] >= 11 && v[0] <= 13) return 2000 + v[0];
			return v.Sum(x => x == 14 ? 1 : x >= 10 ? 0 : x) % 10 * 15 + v[0];
		}

		protected override void EndEntry(Seat seat, Match m, JObject entry) {
			if (!m.Folded.Contains(seat)) entry.With("11", Join(seat.Hand));
		}

		protected override JObject EndReply(Table t, Match m, JArray entries) { return Reply.Ok(Mid.MATCH_END).With("22", m.Pot).With("33", entries); }
	}
}
