// Part of the stand-in game server (stubs/GameServer): the betting Xi To and Lieng share (XiToRules, LiengRules), plain rules.
// Each seat of the match is dealt its cards in turn from the deck (shown as the game goes on) and pays the table's minimum bet
// as its ante. A bet round starts with the first seat after the owner still able to bet and ends once every such seat has
// acted and matched the highest bet. A bet (1104 "money") is the money put in now: the difference to the highest bet calls
// it (0: a check), more raises, all of the seat's money is all-in; "fold" gives the hand up. Stand-ins call or check, and bet
// the minimum when they hold a pair and nothing is bet in the round yet. The last seat not folded, or the best hand when the
// betting is over, takes the whole pot.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer {
	public abstract class XiToLiengBetting : TableRules {
		protected class Match {
			public readonly Dictionary<Seat, List<int>> Cards = new Dictionary<Seat, List<int>>();
			public readonly Dictionary<Seat, long> Bet = new Dictionary<Seat, long>();
			public readonly HashSet<Seat> Folded = new HashSet<Seat>(), Acted = new HashSet<Seat>();
			public long Pot, High, RoundHigh;
			public int Round;
		}
		readonly Dictionary<Table, Match> matches = new Dictionary<Table, Match>();

		// The stud games' turn keys (Xi To's "20" and "14") added to a bet relayed to the table.
		protected virtual JObject Tag(JObject turn) { return turn; }
		// The betting ended with more than one seat not folded: another round (Xi To) or the showdown.
		protected abstract void RoundOver(Table t, Match m);
		// The order of hands: the higher wins.
		protected abstract long Score(List<int> cards);
		// The game's keys of a seat's entry in the end reply.
		protected abstract void EndEntry(Seat seat, Match m, JObject entry);
		protected abstract JObject EndReply(Table t, Match m, JArray entries);

		public static int Value(int card) { int r = card % 13; return r == 1 ? 14 : r == 0 ? 13 : r; }
		public static string Join(IEnumerable<int> cards) { return string.Join("#", cards); }

		protected Match MatchOf(Table t) { return matches[t]; }

		// Deals each seat of the match its n cards (the first shown shown in its hand) and takes the antes.
		protected Match NewMatch(Table t, int n, int shown) {
			List<int> deck = Tables.Shuffle(t);
			Match m = matches[t] = new Match();
			foreach (Seat seat in t.Seats.Where(x => x.InMatch)) {
				m.Cards[seat] = deck.Skip(n * m.Cards.Count).Take(n).ToList();
				seat.Hand.AddRange(m.Cards[seat].Take(shown));
				long ante = Math.Min(t.MinBet, seat.Account.Money);
				seat.Account.Money -= ante;
				m.Bet[seat] = ante;
				m.Pot += ante;
			}
			m.High = m.Bet.Values.Max();
			return m;
		}

		protected List<Seat> Live(Table t, Match m) { return t.Seats.Where(x => x.InMatch && !m.Folded.Contains(x)).ToList(); }
		protected bool CanBet(Match m, Seat seat) { return seat.InMatch && !m.Folded.Contains(seat) && seat.Account.Money > 0; }
		protected long Call(Match m, Seat seat) { return Math.Min(m.High - m.Bet[seat], seat.Account.Money); }

		// Opens a bet round: the first seat after the owner able to bet begins (the turn is given by the caller once the round
		// is told).
		protected Seat StartRound(Table t, Match m) {
			m.Acted.Clear();
			m.RoundHigh = m.High;
			return Tables.After(t, t.Find(t.OwnerUid)).FirstOrDefault(x => CanBet(m, x));
		}

		public override JObject Act(Table t, Seat seat, JObject req) {
			Match m = MatchOf(t);
			long call = Call(m, seat), cash = seat.Account.Money;
			bool fold = req != null && ((bool?)req["fold"] ?? false);
			long money = req != null ? (long?)req["money"] ?? -1 : Pair(seat.Hand) && m.High == m.RoundHigh ? Math.Min(call + t.MinBet, cash) : call;
			if (!fold && (money < call || money > cash)) return Reply.Fail(Mid.MATCH_TURN, "Số tiền cược không hợp lệ.");
			// The bet types of TextBetTypeComponent: -1 fold, 0 check, 1 call, 2 raise, 3 all-in.
			int type = fold ? -1 : money == cash && money > 0 ? 3 : money == 0 ? 0 : money == call ? 1 : 2;
			if (fold) m.Folded.Add(seat);
			seat.Account.Money -= fold ? 0 : money;
			m.Bet[seat] += fold ? 0 : money;
			m.Pot += fold ? 0 : money;
			if (m.Bet[seat] > m.High) {
				m.High = m.Bet[seat];
				m.Acted.Clear();
			}
			m.Acted.Add(seat);
			Relay(t, m, seat, Next(t, m, seat), type);
			return null;
		}

		static bool Pair(IEnumerable<int> cards) { return cards.GroupBy(Value).Any(g => g.Count() > 1); }

		// The next seat to bet in the round, or null once it is over.
		Seat Next(Table t, Match m, Seat seat) {
			if (Live(t, m).Count < 2) return null;
			return Tables.After(t, seat).FirstOrDefault(x => CanBet(m, x) && (!m.Acted.Contains(x) || m.Bet[x] < m.High));
		}

		// Tells the table a seat's bet (1104, read by XiToTurnModel) and gives the turn on; with no next seat the round is over.
		void Relay(Table t, Match m, Seat who, Seat next, int type) {
			Tables.Push(t, Tag(Reply.Ok(Mid.MATCH_TURN).With("match_id", t.MatchId).With("3", who.Account.Uid).With("nextID", next == null ? 0 : next.Account.Uid)
				.With("28", next == null ? 0 : Call(m, next)).With("29", next == null ? 0 : next.Account.Money).With("22", m.Pot).With("23", m.Bet[who])
				.With("2", who.Account.Money).With("fold", m.Folded.Contains(who)).With("25", type)));
			TurnTo(t, m, next);
		}

		void TurnTo(Table t, Match m, Seat next) {
			if (next != null) {
				Tables.Turn(t, next);
				return;
			}
			t.TurnUid = 0;
			List<Seat> live = Live(t, m);
			if (live.Count == 1) Win(t, m, live[0]);
			else RoundOver(t, m);
		}

		// Deals the seats still in the rest of their cards and gives the pot to the best hand.
		protected void Showdown(Table t, Match m) {
			List<Seat> live = Live(t, m);
			foreach (Seat seat in live) seat.Hand.AddRange(m.Cards[seat].Skip(seat.Hand.Count));
			long best = live.Max(x => Score(x.Hand));
			Win(t, m, live.First(x => Score(x.Hand) == best));
		}

		void Win(Table t, Match m, Seat winner) {
			winner.Account.Money += m.Pot;
			Tables.End(t, winner, 0, won => EndReply(t, m, new JArray(won.Keys.Select(seat => {
				JObject entry = new JObject { ["uid"] = seat.Account.Uid, ["30"] = seat.Account.Money, ["win"] = (seat == winner ? m.Pot : 0) - m.Bet[seat],
					["fold"] = m.Folded.Contains(seat), ["out"] = seat.Account.Money < t.MinBet };
				EndEntry(seat, m, entry);
				return entry;
			}))));
		}

		// The match as a seat joining it sees it: its own cards, whose turn it is, its call and its money; each seat's bet and
		// fold, and for Xi To the cards it shows.
		public override void Joining(Table t, Seat seat, JObject join) {
			Match m = MatchOf(t);
			join.With("11", seat.InMatch ? Join(seat.Hand) : "").With("curTurnId", t.TurnUid).With("minOnBet", seat.InMatch ? Call(m, seat) : 0)
				.With("29", seat.Account.Money);
			foreach (JObject entry in join["table_values"]) {
				Seat other = t.Find((int)entry["uid"]);
				if (!other.InMatch) continue;
				entry.With("fold", m.Folded.Contains(other)).With("23", m.Bet[other]);
				string shown = Shown(t, other, seat);
				if (shown != null) entry.With("11", shown);
			}
		}

		// The cards of a seat that another sees on the table ("-1" face down), when its game shows them on a join.
		protected virtual string Shown(Table t, Seat seat, Seat to) { return null; }

		public override JObject Hand(Table t, Seat seat) {
			return Reply.Ok(Mid.MATCH_TURN).With("action", 10).With("11", Join(seat.Hand));
		}

		// A seat of the match left: it folds; with one seat left that seat wins, and on its turn the next seat gets the turn (relayed
		// as that seat's own bet of no type, IngamePlayerController.BET_TYPE_NONE) or the round is over.
		public override void Left(Table t, Seat seat) {
			Match m = MatchOf(t);
			m.Folded.Add(seat);
			List<Seat> live = Live(t, m);
			if (live.Count == 1) Win(t, m, live[0]);
			if (live.Count <= 1) {
				t.Playing = false;
				return;
			}
			if (t.TurnUid != seat.Account.Uid) return;
			Seat next = Next(t, m, seat);
			if (next == null) TurnTo(t, m, null);
			else Relay(t, m, next, next, -100);
		}
	}
}
