// Part of the stand-in game server (stubs/GameServer): Poker (game 3) at the table, plain rules. Each player gets two cards;
// the dealer button moves a seat each match, the next seats post the small (half the minimum bet) and big blind (the minimum
// bet). Four betting rounds (before the board, after the flop of three cards, the turn and the river, each dealt as 2003): a
// round ends once everyone still able to bet has acted and matched the highest bet. The best five-card hand takes the whole
// pot (no side pots); a lone player left in wins it at once. Stand-ins check or call.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer {
	public class PokerRules : TableRules {
		class Match {
			public Seat Dealer, Sb, Bb;
			public readonly List<int> Board = new List<int>();
			public int Shown;
			public long Pot, Bet;
			public readonly Dictionary<Seat, long> Round = new Dictionary<Seat, long>(), Total = new Dictionary<Seat, long>();
			public readonly HashSet<Seat> Folded = new HashSet<Seat>(), Acted = new HashSet<Seat>();
		}
		readonly Dictionary<Table, Match> matches = new Dictionary<Table, Match>();
		readonly Dictionary<Table, int> lastDealer = new Dictionary<Table, int>();
		// No action to show on the seat (IngamePlayerController.BET_TYPE_NONE).
		const int NoAction = -100;

		public override bool Serves(int gameId) { return gameId == 3; }

		static string Join(IEnumerable<int> cards) { return string.Join("#", cards); }
		// Ace high: 2..13 for two to king, 14 for the ace.
		static int Rank(int card) { int r = card % 13; return r == 0 ? 13 : r == 1 ? 14 : r; }

		// The hand type of up to five cards (CardTypeComponent's codes: 52 high card ... 60 straight flush, 61 royal) and a
		// score ordering hands by type, then by the ranks that break ties.
		static long Score(List<int> cards, out int type) {
			var groups = cards.GroupBy(Rank).OrderByDescending(g => g.Count()).ThenByDescending(g => g.Key).ToList();
			List<int> ranks = groups.Select(g => g.Key).ToList();
			int[] n = groups.Select(g => g.Count()).Concat(new[] { 0 }).ToArray();
			bool flush = cards.Count == 5 && cards.All(c => (c - 1) / 13 == (cards[0] - 1) / 13);
			int top = ranks.Count < 5 ? 0 : ranks[0] - ranks[4] == 4 ? ranks[0] : ranks.SequenceEqual(new[] { 14, 5, 4, 3, 2 }) ? 5 : 0;
			type = top > 0 && flush ? (top == 14 ? 61 : 60) : n[0] == 4 ? 59 : n[0] == 3 && n[1] == 2 ? 58 : flush ? 57 : top > 0 ? 56
				: n[0] == 3 ? 55 : n[0] == 2 && n[1] == 2 ? 54 : n[0] == 2 ? 53 : 52;
			long score = type;
			List<int> order = top > 0 ? new List<int> { top } : ranks;
			for (int i = 0; i < 5; i++) score = score * 15 + (i < order.Count ? order[i] : 0);
			return score;
		}

		// The best five of the cards (all of them when fewer).
		static List<int> Best(List<int> cards, out long score, out int type) {
			List<int> best = cards;
			score = -1;
			type = 0;
			int k = Math.Min(5, cards.Count);
			for (int mask = 0; mask < 1 << cards.Count; mask++) {
				List<int> five = cards.Where((c, i) => (mask >> i & 1) == 1).ToList();
				if (five.Count != k) continue;
				int t;
				long s = Score(five, out t);
				if (s > score) { score = s; type = t; best = five; }
			}
			return best;
		}

		Match MatchOf(Table t) { return matches[t]; }
		List<Seat> InMatch(Table t) { return t.Seats.Where(x => x.InMatch).ToList(); }
		long Stack(Match m, Seat seat) { return seat.Account.Money - m.Total[seat]; }
		long ToCall(Match m, Seat seat) { return Math.Min(m.Bet - m.Round[seat], Stack(m, seat)); }
		bool CanBet(Match m, Seat seat) { return seat.InMatch && !m.Folded.Contains(seat) && Stack(m, seat) > 0; }

		void Put(Match m, Seat seat, long money) {
			m.Round[seat] += money;
			m.Total[seat] += money;
			m.Pot += money;
			m.Bet = Math.Max(m.Bet, m.Round[seat]);
		}

		public override void Deal(Table t) {
			List<Seat> seats = InMatch(t);
			List<int> deck = Tables.Shuffle(t);
			Match m = matches[t] = new Match();
			for (int i = 0; i < seats.Count; i++) {
				seats[i].Hand.AddRange(deck.Skip(2 * i).Take(2));
				m.Round[seats[i]] = m.Total[seats[i]] = 0;
			}
			m.Board.AddRange(deck.Skip(2 * seats.Count).Take(5));
			int last;
			Seat previous = lastDealer.TryGetValue(t, out last) ? t.Find(last) : null;
			m.Dealer = previous != null && previous.InMatch ? Tables.After(t, previous).First() : seats[0];
			lastDealer[t] = m.Dealer.Account.Uid;
			m.Sb = Tables.After(t, m.Dealer).First();
			m.Bb = Tables.After(t, m.Sb).First();
			Put(m, m.Sb, Math.Min(t.MinBet / 2, Stack(m, m.Sb)));
			Put(m, m.Bb, Math.Min(t.MinBet, Stack(m, m.Bb)));
			m.Bet = t.MinBet;
			Seat first = Tables.After(t, m.Bb).First();
			foreach (Seat seat in seats) Tables.Send(seat, DealReply(t, seat, first));
			Tables.Turn(t, first);
		}

		// The start of the match for a seat (1112): its cards, the order, the button and blinds, what the first to act may bet,
		// and every seat's money and blind.
		JObject DealReply(Table t, Seat seat, Seat turn) {
			Match m = MatchOf(t);
			return Reply.Ok(Mid.GET_POKER).With("a", t.MatchNum).With("b", Join(seat.Hand))
				.With("d", new JArray(InMatch(t).Select(x => new JObject { ["3"] = x.Account.Uid }))).With("e", turn.Account.Uid)
				.With("f", m.Dealer.Account.Uid).With("g", m.Sb.Account.Uid).With("h", m.Bb.Account.Uid)
				.With("l", ToCall(m, turn)).With("m", Stack(m, turn))
				.With("k", new JArray(InMatch(t).Select(x => new JObject { ["3"] = x.Account.Uid, ["n"] = Stack(m, x), ["i"] = m.Round[x] })));
		}

		// The player sends the money it puts in now ("money": the call, more for a raise, its whole stack for all in) or folds.
		public override JObject Act(Table t, Seat seat, JObject req) {
			Match m = MatchOf(t);
			long toCall = ToCall(m, seat), stack = Stack(m, seat);
			bool fold = req != null && ((bool?)req["fold"] ?? false);
			long money = req == null ? toCall : Math.Min((long?)req["money"] ?? 0, stack);
			if (!fold && money < toCall) return Reply.Fail(Mid.MATCH_TURN, "Số tiền cược không hợp lệ.");
			int betType = -1;
			if (fold) {
				m.Folded.Add(seat);
			} else {
				betType = money == stack && money > 0 ? 3 : money > toCall ? 2 : money > 0 ? 1 : 0;
				if (money > toCall) m.Acted.Clear();
				Put(m, seat, money);
			}
			m.Acted.Add(seat);
			Next(t, seat, betType, fold);
			return null;
		}

		// Relays the action of a seat (1104) with the next to act, then plays on: the next turn, the next round or the end.
		void Next(Table t, Seat who, int betType, bool fold) {
			Match m = MatchOf(t);
			List<Seat> left = InMatch(t).Where(x => !m.Folded.Contains(x)).ToList();
			List<Seat> able = left.Where(x => CanBet(m, x)).ToList();
			Seat next = left.Count < 2 ? null : Tables.After(t, who).FirstOrDefault(x => able.Contains(x) && (!m.Acted.Contains(x) || m.Round[x] < m.Bet));
			if (next != null && able.Count == 1 && m.Round[next] >= m.Bet) next = null;
			Tables.Push(t, Reply.Ok(Mid.MATCH_TURN).With("match_id", t.MatchId).With("c", who.Account.Uid).With("k", next == null ? 0 : next.Account.Uid)
				.With("g", next == null ? 0 : ToCall(m, next)).With("h", next == null ? 0 : Stack(m, next)).With("f", betType).With("m", fold)
				.With("e", Stack(m, who)).With("d", m.Round[who]));
			if (left.Count < 2) End(t, left);
			else if (next != null) Tables.Turn(t, next);
			else NextRound(t, left, able);
		}

		// Deals the next community cards (three, then one, then one) with the first after the button to act; when fewer than two
		// can still bet the board is dealt out. After the river the best hand wins.
		void NextRound(Table t, List<Seat> left, List<Seat> able) {
			Match m = MatchOf(t);
			while (m.Shown < 5) {
				int n = m.Shown == 0 ? 3 : 1;
				List<int> cards = m.Board.Skip(m.Shown).Take(n).ToList();
				m.Shown += n;
				m.Bet = 0;
				m.Acted.Clear();
				foreach (Seat seat in m.Round.Keys.ToList()) m.Round[seat] = 0;
				Seat first = able.Count < 2 ? null : Tables.After(t, m.Dealer).First(able.Contains);
				Tables.Push(t, Reply.Ok(Mid.POKER_NEW_ROUND).With("b", Join(cards)).With("c", first == null ? 0 : first.Account.Uid)
					.With("e", 0).With("f", first == null ? 0 : Stack(m, first)).With("g", m.Pot));
				if (first != null) {
					Tables.Turn(t, first);
					return;
				}
			}
			End(t, left);
		}

		// The best hand of the seats still in takes the pot; every hand is shown with its type and best five cards (112).
		void End(Table t, List<Seat> left) {
			Match m = MatchOf(t);
			Dictionary<Seat, long> scores = new Dictionary<Seat, long>();
			Dictionary<Seat, int> types = new Dictionary<Seat, int>();
			Dictionary<Seat, List<int>> best = new Dictionary<Seat, List<int>>();
			foreach (Seat seat in InMatch(t)) {
				long score;
				int type;
				best[seat] = Best(seat.Hand.Concat(m.Board.Take(m.Shown)).ToList(), out score, out type);
				scores[seat] = score;
				types[seat] = type;
			}
			Seat winner = left.OrderByDescending(x => scores[x]).First();
			Dictionary<Seat, long> won = InMatch(t).ToDictionary(x => x, x => x == winner ? m.Pot - m.Total[x] : -m.Total[x]);
			Tables.End(t, won, w => Reply.Ok(Mid.POKER_MATCH_END).With("k", m.Pot).With("h", new JArray(w.Keys.Select(x => new JObject {
				["3"] = x.Account.Uid, ["n"] = x.Account.Money, ["b"] = Join(x.Hand), ["best"] = Join(best[x]), ["cardType"] = types[x],
				["win"] = w[x], ["fold"] = m.Folded.Contains(x), ["out"] = x.Account.Money < t.MinBet
			}))));
		}

		public override JObject Hand(Table t, Seat seat) {
			Seat turn = t.Find(t.TurnUid);
			return turn == null ? null : DealReply(t, seat, turn);
		}

		// A player left during the match: what it put in stays in the pot; the match goes on as if it folded.
		public override void Left(Table t, Seat seat) {
			Match m = MatchOf(t);
			seat.Account.Money -= m.Total[seat];
			m.Round.Remove(seat);
			List<Seat> left = InMatch(t).Where(x => !m.Folded.Contains(x)).ToList();
			if (left.Count < 2) {
				if (left.Count == 1) End(t, left);
				else t.Playing = false;
				return;
			}
			if (t.TurnUid != seat.Account.Uid) return;
			List<Seat> able = left.Where(x => CanBet(m, x)).ToList();
			Seat next = able.FirstOrDefault(x => !m.Acted.Contains(x) || m.Round[x] < m.Bet);
			if (next == null || (able.Count == 1 && m.Round[next] >= m.Bet)) NextRound(t, left, able);
			else {
				Tables.Push(t, Reply.Ok(Mid.MATCH_TURN).With("match_id", t.MatchId).With("c", next.Account.Uid).With("k", next.Account.Uid)
					.With("g", ToCall(m, next)).With("h", Stack(m, next)).With("f", NoAction).With("m", false).With("e", Stack(m, next)).With("d", m.Round[next]));
				Tables.Turn(t, next);
			}
		}
	}
}
