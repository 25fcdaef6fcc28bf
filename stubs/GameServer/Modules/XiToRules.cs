// Part of the stand-in game server (stubs/GameServer): Xi To (game 2) at the table, plain rules on the full deck. Each seat is
// dealt five cards, two at first (1112); every player picks one of them to show (1104 "open", answered to the table with "20"
// true), stand-ins their first card. Then three rounds each deal every seat still in its next card (1104 "14" true; the last
// one face down, "34" false, seen by its owner only) and are bet (XiToLiengBetting). The best poker hand (CardTypeComponent's
// codes, 52 high card to 61 royal straight flush) takes the pot (1114 with the hands, their type and the cards making it).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer {
	public class XiToRules : XiToLiengBetting {
		// The pause before a round's cards, as the client lays the last cards out (OnhandCardController.IsChiaBai) meanwhile.
		static readonly TimeSpan RoundGap = TimeSpan.FromSeconds(1);
		readonly Dictionary<Table, Dictionary<Seat, int>> opened = new Dictionary<Table, Dictionary<Seat, int>>();

		public override bool Serves(int gameId) { return gameId == 2; }

		public override void Deal(Table t) {
			Match m = NewMatch(t, 5, 2);
			opened[t] = new Dictionary<Seat, int>();
			t.TurnUid = 0;
			JArray order = new JArray(m.Cards.Keys.Select(x => new JObject { ["id"] = x.Account.Uid }));
			foreach (Seat seat in m.Cards.Keys) {
				Tables.Send(seat, Reply.Ok(Mid.GET_POKER).With("matchNum", t.MatchNum).With("22", m.Pot).With("11", Join(seat.Hand)).With("order", order));
				Seat s = seat;
				if (seat.Session == null) Tables.Later(t, () => { if (t.Seats.Contains(s)) Open(t, s, s.Hand[0]); });
			}
		}

		public override bool OutOfTurn(Table t, Seat seat, JObject req) {
			return req["open"] != null && MatchOf(t).Round == 0 && !opened[t].ContainsKey(seat);
		}

		public override JObject Act(Table t, Seat seat, JObject req) {
			if (req == null || req["open"] == null) return base.Act(t, seat, req);
			int card;
			if (!OutOfTurn(t, seat, req) || !int.TryParse((string)req["open"], out card) || !seat.Hand.Contains(card)) return Reply.Fail(Mid.MATCH_TURN, "Lá bài không hợp lệ.");
			Open(t, seat, card);
			return null;
		}

		// A seat shows its chosen card; once every seat still in has, the first round follows.
		void Open(Table t, Seat seat, int card) {
			Match m = MatchOf(t);
			opened[t][seat] = card;
			Tables.Push(t, Reply.Ok(Mid.MATCH_TURN).With("match_id", t.MatchId).With("20", true).With("21", card.ToString()).With("3", seat.Account.Uid)
				.With("2", seat.Account.Money).With("23", m.Bet[seat]).With("22", m.Pot));
			if (Live(t, m).All(opened[t].ContainsKey)) Tables.Later(t, () => NewRound(t), RoundGap);
		}

		// Others see the shown card and the first two rounds' cards.
		protected override string Shown(Table t, Seat seat, Seat to) {
			int card;
			opened[t].TryGetValue(seat, out card);
			return seat == to ? Join(seat.Hand) : Join(seat.Hand.Select((c, i) => c == card || i == 2 || i == 3 ? c : -1));
		}

		protected override JObject Tag(JObject turn) { return turn.With("20", false).With("14", false); }

		protected override void RoundOver(Table t, Match m) {
			if (m.Round < 3 && Live(t, m).Count(x => CanBet(m, x)) > 1) Tables.Later(t, () => NewRound(t), RoundGap);
			else Showdown(t, m);
		}

		// Deals each seat still in its next card and opens the round's betting; each player sees the last card only in its own hand.
		void NewRound(Table t) {
			Match m = MatchOf(t);
			m.Round++;
			List<Seat> live = Live(t, m);
			foreach (Seat seat in live) seat.Hand.Add(m.Cards[seat][seat.Hand.Count]);
			Seat first = StartRound(t, m);
			if (first == null) {
				Showdown(t, m);
				return;
			}
			foreach (Seat to in live)
				Tables.Send(to, Reply.Ok(Mid.MATCH_TURN).With("match_id", t.MatchId).With("20", false).With("14", true).With("34", m.Round < 3)
					.With("nextID", first.Account.Uid).With("28", Call(m, first)).With("29", first.Account.Money)
					.With("33", new JArray(live.Select(x => new JObject { ["uid"] = x.Account.Uid, ["30"] = x.Account.Money,
						["11"] = m.Round < 3 || x == to ? x.Hand.Last() : -1 }))));
			Tables.Turn(t, first);
		}

		// A seat of the match left: during the open-card choice the round begins once the others have shown their card.
		public override void Left(Table t, Seat seat) {
			Match m = MatchOf(t);
			bool choosing = m.Round == 0 && t.Playing && !Live(t, m).All(opened[t].ContainsKey);
			base.Left(t, seat);
			if (choosing && t.Playing && Live(t, m).All(opened[t].ContainsKey)) Tables.Later(t, () => NewRound(t), RoundGap);
		}

		// The hand's type (CardTypeComponent's codes), the cards making it and the card values ordering hands of a type.
		public static int Type(List<int> cards, out List<int> focus, out List<int> order) {
			List<IGrouping<int, int>> groups = cards.GroupBy(Value).OrderByDescending(g => g.Count()).ThenByDescending(g => g.Key).ToList();
			List<int> values = groups.Select(g => g.Key).ToList();
			bool five = cards.Count == 5 && values.Count == 5;
			bool flush = five && cards.All(c => (c - 1) / 13 == (cards[0] - 1) / 13);
			bool wheel = five && values.SequenceEqual(new[] { 14, 5, 4, 3, 2 });
			bool straight = five && (values[0] - values[4] == 4 || wheel);
			order = wheel ? new List<int> { 5 } : values;
			int type = straight && flush ? (values[4] == 10 ? 61 : 60) : groups[0].Count() == 4 ? 59 : groups[0].Count() == 3 && groups.Count > 1 && groups[1].Count() == 2 ? 58
				: flush ? 57 : straight ? 56 : groups[0].Count() == 3 ? 55 : groups[0].Count() == 2 && groups.Count > 1 && groups[1].Count() == 2 ? 54 : groups[0].Count() == 2 ? 53 : 52;
			focus = type == 52 ? groups[0].Take(1).ToList() : straight || flush || type == 58 ? cards.ToList() : groups.Where(g => g.Count() > 1).SelectMany(g => g).ToList();
			return type;
		}

		protected override long Score(List<int> cards) {
			List<int> focus, order;
			long key = Type(cards, out focus, out order);
			foreach (int v in order.Concat(Enumerable.Repeat(0, 5 - order.Count))) key = key * 15 + v;
			return key;
		}

		protected override void EndEntry(Seat seat, Match m, JObject entry) {
			if (m.Folded.Contains(seat)) return;
			List<int> focus, order;
			entry.With("11", Join(seat.Hand)).With("cardType", Type(seat.Hand, out focus, out order)).With("focusCards", Join(focus));
		}

		protected override JObject EndReply(Table t, Match m, JArray entries) { return Reply.Ok(Mid.MATCH_END).With("33", entries); }
	}
}
