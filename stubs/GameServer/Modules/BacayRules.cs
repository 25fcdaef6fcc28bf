// Part of the stand-in game server (stubs/GameServer): Ba Cay (game 1) at the table, plain rules. The table's owner is the
// dealer; at a table's first match the dealer is drawn (2002: one card each, the highest by Tien Len's value deals). Each
// player gets three cards; the players other than the dealer all bet at once (1104): a call of the minimum bet, a raise
// up to ten times it or their money, or a fold, which loses the minimum bet. Points are the sum of the cards (ace 1, ten
// and faces 0) modulo 10, a 0 counting as 10; a player with more points than the dealer wins its bet from the dealer,
// else pays it (1114). Stand-ins call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer {
	public class BacayRules : TableRules {
		class Match {
			public Seat Dealer;
			public bool Dealt;
			public readonly Dictionary<Seat, long> Bets = new Dictionary<Seat, long>();
			public readonly HashSet<Seat> Folded = new HashSet<Seat>();
		}
		readonly Dictionary<Table, Match> matches = new Dictionary<Table, Match>();
		readonly HashSet<Table> drawn = new HashSet<Table>();
		// The time the dealer draw stays on the table before the deal (the client clears it after 2 seconds).
		public static TimeSpan DrawTime = TimeSpan.FromSeconds(2.5);

		public override bool Serves(int gameId) { return gameId == 1; }

		static string Join(IEnumerable<int> cards) { return string.Join("#", cards); }
		public static int Points(IEnumerable<int> cards) {
			int p = cards.Sum(c => c % 13 >= 10 || c % 13 == 0 ? 0 : c % 13) % 10;
			return p == 0 ? 10 : p;
		}
		static long MaxBet(Table t, Seat seat) { return Math.Min(seat.Account.Money, 10 * t.MinBet); }
		List<Seat> InMatch(Table t) { return t.Seats.Where(x => x.InMatch).ToList(); }

		public override void Deal(Table t) {
			List<Seat> seats = InMatch(t);
			List<int> deck = Tables.Shuffle(t);
			matches[t] = new Match();
			if (drawn.Add(t)) {
				Seat dealer = seats.OrderByDescending(x => TienLenRules.Value(deck[seats.IndexOf(x)])).First();
				t.OwnerUid = dealer.Account.Uid;
				Tables.Push(t, Reply.Ok(Mid.BACAY_CHANGE_DEALER).With("ownerId", t.OwnerUid)
					.With("33", new JArray(seats.Select((x, i) => new JObject { ["uid"] = x.Account.Uid, ["21"] = deck[i].ToString() }))));
				Tables.Later(t, () => DealCards(t, deck.Skip(seats.Count).ToList()), DrawTime);
			} else DealCards(t, deck);
		}

		void DealCards(Table t, List<int> deck) {
			List<Seat> seats = InMatch(t);
			Match m = matches[t];
			m.Dealer = t.Find(t.OwnerUid);
			m.Dealt = true;
			for (int i = 0; i < seats.Count; i++) seats[i].Hand.AddRange(deck.Skip(3 * i).Take(3));
			foreach (Seat seat in seats) {
				Tables.Send(seat, DealReply(t, seat));
				if (seat.Session == null && seat != m.Dealer) Tables.Later(t, () => { if (OnTurn(t, seat)) Act(t, seat, null); });
			}
		}

		// The deal for a seat (1112): its cards, the order, who bets (the seat itself unless it deals), its bet range and the
		// seats' money.
		JObject DealReply(Table t, Seat seat) {
			Match m = matches[t];
			return Reply.Ok(Mid.GET_POKER).With("matchNum", t.MatchNum).With("11", Join(seat.Hand))
				.With("order", new JArray(InMatch(t).Select(x => new JObject { ["id"] = x.Account.Uid }))).With("uid", seat == m.Dealer ? 0 : seat.Account.Uid)
				.With("28", t.MinBet).With("29", MaxBet(t, seat))
				.With("33", new JArray(InMatch(t).Select(x => new JObject { ["uid"] = x.Account.Uid, ["30"] = x.Account.Money, ["23"] = 0 })));
		}

		public override bool OnTurn(Table t, Seat seat) {
			Match m;
			return matches.TryGetValue(t, out m) && m.Dealt && seat != m.Dealer && !m.Bets.ContainsKey(seat);
		}

		// The player bets "money" (0: the minimum bet) or folds; the bet is relayed (1104) and once all have bet the result
		// follows.
		public override JObject Act(Table t, Seat seat, JObject req) {
			Match m = matches[t];
			bool fold = req != null && ((bool?)req["fold"] ?? false);
			long money = req == null ? 0 : (long?)req["money"] ?? 0;
			if (money == 0) money = t.MinBet;
			if (!fold && (money < t.MinBet || money > MaxBet(t, seat))) return Reply.Fail(Mid.MATCH_TURN, "Số tiền cược không hợp lệ.");
			if (fold) m.Folded.Add(seat);
			m.Bets[seat] = fold ? 0 : money;
			int betType = fold ? -1 : money == MaxBet(t, seat) ? 3 : money > t.MinBet ? 2 : 1;
			Tables.Push(t, Reply.Ok(Mid.MATCH_TURN).With("match_id", t.MatchId).With("3", seat.Account.Uid).With("25", betType)
				.With("2", seat.Account.Money - m.Bets[seat]).With("23", m.Bets[seat]));
			CheckEnd(t);
			return null;
		}

		void CheckEnd(Table t) {
			Match m = matches[t];
			if (InMatch(t).Any(x => x != m.Dealer && !m.Bets.ContainsKey(x))) return;
			Dictionary<Seat, long> won = InMatch(t).ToDictionary(x => x, x => 0L);
			foreach (Seat seat in won.Keys.Where(x => x != m.Dealer && won.ContainsKey(m.Dealer)).ToList()) {
				bool wins = !m.Folded.Contains(seat) && Points(seat.Hand) > Points(m.Dealer.Hand);
				long pay = m.Folded.Contains(seat) ? Math.Min(t.MinBet, seat.Account.Money) : m.Bets[seat];
				if (wins) pay = Math.Min(pay, m.Dealer.Account.Money + won[m.Dealer]);
				won[seat] = wins ? pay : -pay;
				won[m.Dealer] -= won[seat];
			}
			string msg = !won.ContainsKey(m.Dealer) ? "" : "Chương " + m.Dealer.Account.Name
				+ (won[m.Dealer] >= 0 ? " thắng " : " thua ") + Math.Abs(won[m.Dealer]).ToString("N0", CultureInfo.InvariantCulture);
			Tables.End(t, won, w => Reply.Ok(Mid.MATCH_END).With("newOwner", t.OwnerUid).With("msg", msg)
				.With("33", new JArray(w.Keys.Select(x => new JObject {
					["uid"] = x.Account.Uid, ["30"] = x.Account.Money, ["21"] = Join(x.Hand), ["point"] = Points(x.Hand) + " điểm",
					["win"] = w[x], ["out"] = x.Account.Money < t.MinBet
				}))));
		}

		public override JObject Hand(Table t, Seat seat) {
			return matches[t].Dealt ? DealReply(t, seat) : null;
		}

		// A player left during the match: its bet is dropped; when the dealer leaves, nobody pays.
		public override void Left(Table t, Seat seat) {
			Match m = matches[t];
			m.Bets.Remove(seat);
			if (InMatch(t).Count < 2) t.Playing = false;
			else if (m.Dealt) CheckEnd(t);
		}
	}
}
