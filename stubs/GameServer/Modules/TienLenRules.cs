// Part of the stand-in game server (stubs/GameServer): Tien Len (games 7 and 8) at the table, plain rules. Cards are 1..52,
// rank by code % 13 (3..12 are 3 to Q, 0 K, 1 A, 2 the two), suit by block of 13 (40..52 highest). A play is a single, a
// pair, a triple, four of a kind, a straight of 3 or more (no two) or 3 or more consecutive pairs (no two) and beats the
// pile with the same kind and length and a higher top card. Everyone else passing opens a new round for the last to play;
// the first to empty their hand wins the match and each other player pays the minimum bet.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer {
	public class TienLenRules : TableRules {
		class Match {
			public readonly List<int> Pile = new List<int>();
			public int PileUid, LastWinner;
			public readonly HashSet<int> Passed = new HashSet<int>();
		}
		readonly Dictionary<Table, Match> matches = new Dictionary<Table, Match>();

		public override bool Serves(int gameId) { return gameId == 7 || gameId == 8; }

		public static int Rank(int card) { return (card % 13 + 10) % 13; }
		public static int Value(int card) { return Rank(card) * 4 + (card - 1) / 13; }
		static string Join(IEnumerable<int> cards) { return string.Join("#", cards); }

		// The kind of a play sorted by value ("1".."4" same rank, "s" straight, "p" consecutive pairs), or null.
		static string Kind(List<int> cards) {
			int n = cards.Count;
			List<int> r = cards.Select(Rank).ToList();
			if (n == 0) return null;
			if (r.All(x => x == r[0])) return n <= 4 ? n.ToString() : null;
			if (r[n - 1] == 12) return null;
			if (n >= 3 && Enumerable.Range(1, n - 1).All(i => r[i] == r[i - 1] + 1)) return "s" + n;
			if (n >= 6 && n % 2 == 0 && Enumerable.Range(0, n / 2).All(i => r[2 * i] == r[2 * i + 1] && (i == 0 || r[2 * i] == r[2 * i - 1] + 1))) return "p" + n;
			return null;
		}

		static bool Beats(List<int> play, List<int> pile) {
			string kind = Kind(play);
			return kind != null && (pile.Count == 0 || (kind == Kind(pile) && Value(play[play.Count - 1]) > Value(pile[pile.Count - 1])));
		}

		Match MatchOf(Table t) {
			Match m;
			if (!matches.TryGetValue(t, out m)) matches[t] = m = new Match();
			return m;
		}

		public override void Deal(Table t) {
			List<int> deck = Tables.Shuffle(t);
			List<Seat> seats = t.Seats.Where(x => x.InMatch).ToList();
			for (int i = 0; i < seats.Count; i++) seats[i].Hand.AddRange(deck.Skip(13 * i).Take(13));
			Match m = MatchOf(t);
			m.Pile.Clear();
			m.Passed.Clear();
			// The last winner begins; the first match, the holder of the lowest card.
			Seat first = seats.FirstOrDefault(x => x.Account.Uid == m.LastWinner) ?? seats.OrderBy(x => x.Hand.Min(Value)).First();
			JArray order = new JArray(seats.Select(x => new JObject { ["id"] = x.Account.Uid }));
			foreach (Seat seat in seats)
				Tables.Send(seat, Reply.Ok(Mid.GET_POKER).With("matchNum", t.MatchNum).With("11", Join(seat.Hand)).With("begin_uid", first.Account.Uid).With("order", order));
			Tables.Turn(t, first);
		}

		public override JObject Act(Table t, Seat seat, JObject req) {
			Match m = MatchOf(t);
			List<int> play;
			if (req == null) {
				// A stand-in leads its lowest card and beats a single with its lowest higher card, else passes.
				int top = m.Pile.Count == 1 ? Value(m.Pile[0]) : m.Pile.Count == 0 ? -1 : int.MaxValue;
				play = seat.Hand.Where(c => Value(c) > top).OrderBy(Value).Take(1).ToList();
			} else if ((bool?)req["skip"] ?? false) {
				play = new List<int>();
			} else {
				int card = 0;
				string[] codes = ((string)req["cards"] ?? "").Split(new[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
				play = codes.All(c => int.TryParse(c, out card) && seat.Hand.Contains(card)) ? codes.Select(int.Parse).Distinct().OrderBy(Value).ToList() : null;
				if (play == null || play.Count != codes.Length || !Beats(play, m.Pile)) return Reply.Fail(Mid.MATCH_TURN, "Bài đánh không hợp lệ.");
			}
			if (play.Count == 0) {
				if (m.Pile.Count == 0) return Reply.Fail(Mid.MATCH_TURN, "Bạn đang đi đầu vòng, không thể bỏ lượt.");
				m.Passed.Add(seat.Account.Uid);
			} else {
				seat.Hand.RemoveAll(play.Contains);
				m.Pile.Clear();
				m.Pile.AddRange(play);
				m.PileUid = seat.Account.Uid;
				if (seat.Hand.Count == 0) {
					End(t, seat, play);
					return null;
				}
			}
			Relay(t, seat, Tables.After(t, seat).FirstOrDefault(x => !m.Passed.Contains(x.Account.Uid)) ?? Tables.After(t, seat).First(), play);
			return null;
		}

		// Relays the action of a seat (a play, or a pass when play is empty; who is the next seat itself when a player left
		// on its turn) and gives the turn to next; when next played the pile, or all have passed, the round is new and it leads.
		void Relay(Table t, Seat who, Seat next, List<int> play) {
			Match m = MatchOf(t);
			bool newRound = next.Account.Uid == m.PileUid || m.Passed.Contains(next.Account.Uid);
			if (newRound) {
				m.Pile.Clear();
				m.Passed.Clear();
				m.PileUid = 0;
			}
			Tables.Push(t, Reply.Ok(Mid.MATCH_TURN).With("match_id", t.MatchId).With("3", who.Account.Uid).With("nextID", next.Account.Uid)
				.With("numCards", next.Hand.Count).With("skip", play.Count == 0 && who != next).With("14", newRound).With("11", Join(play)));
			Tables.Turn(t, next);
		}

		void End(Table t, Seat winner, List<int> lastCards) {
			MatchOf(t).LastWinner = winner.Account.Uid;
			Tables.End(t, winner, t.MinBet, won => Reply.Ok(Mid.MATCH_END).With("winner", winner.Account.Uid).With("lastCards", Join(lastCards)).With("perfect", 0)
				.With("33", new JArray(won.Select(p => new JObject {
					["uid"] = p.Key.Account.Uid, ["30"] = p.Key.Account.Money, ["out"] = p.Key.Account.Money < t.MinBet,
					["11"] = Join(p.Key.Hand), ["win"] = p.Value, ["note"] = p.Key == winner ? "Thắng" : "Thua"
				}))).With("toi", new JArray(new JObject { ["uid"] = winner.Account.Uid, ["rank"] = 1 })));
		}

		public override JObject Hand(Table t, Seat seat) {
			return Reply.Ok(Mid.MATCH_TURN).With("action", 10).With("11", Join(seat.Hand));
		}

		// A player left during the match: with one player left it wins; on its turn the first seat that has not passed gets
		// the turn (relayed as an empty action of that seat).
		public override void Left(Table t, Seat seat) {
			List<Seat> rest = t.Seats.Where(x => x.InMatch).ToList();
			Match m = MatchOf(t);
			if (rest.Count == 1) End(t, rest[0], new List<int>());
			if (rest.Count <= 1) {
				t.Playing = false;
				return;
			}
			if (m.PileUid == seat.Account.Uid) m.PileUid = 0;
			if (t.TurnUid == seat.Account.Uid) {
				Seat next = rest.FirstOrDefault(x => !m.Passed.Contains(x.Account.Uid)) ?? rest[0];
				Relay(t, next, next, new List<int>());
			}
		}
	}
}
