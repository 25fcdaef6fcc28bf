// Part of the stand-in game server (stubs/GameServer): Phom (game 4) at the table, plain rules. Cards are 1..52, rank
// (code - 1) % 13 (ace low, king high, worth 1 to 13 points), suit (code - 1) / 13. A meld is three or four cards of a rank,
// or three or more cards in a row of one suit. The first player gets ten cards and begins by discarding; then on each
// turn a player draws (93), or eats the last discard when it makes a meld with the hand (92), and discards (95). A
// player's fourth turn is its lay-down round: after taking it may lay down melds (91) and then send cards to the melds of
// others (90) before discarding. A player whose hand, once taken, is all melds but at most one card may declare U (89):
// it wins and each other player pays five minimum bets. Otherwise the match ends when everyone has discarded four times:
// of those who laid a meld, the fewest points left in hand wins and each other player pays the minimum bet. Stand-ins
// draw, declare U, lay down and send what they can, and discard their highest loose card.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer {
	public class PhomRules : TableRules {
		class Match {
			public readonly List<int> Deck = new List<int>();
			public int Last, LastUid, LastWinner;	// the discard that may be eaten and who made it
			public bool Taken;	// the player on turn has drawn or eaten (the first player's tenth card counts)
			public readonly Dictionary<Seat, List<List<int>>> Melds = new Dictionary<Seat, List<List<int>>>();
			public readonly Dictionary<Seat, int> Discards = new Dictionary<Seat, int>();
			public readonly List<Seat> Order = new List<Seat>();	// the turn order from the first player
		}
		readonly Dictionary<Table, Match> matches = new Dictionary<Table, Match>();

		public override bool Serves(int gameId) { return gameId == 4; }

		static int Rank(int card) { return (card - 1) % 13; }
		static int Suit(int card) { return (card - 1) / 13; }
		static int Points(int card) { return Rank(card) + 1; }
		static string Join(IEnumerable<int> cards) { return string.Join("#", cards); }

		public static bool IsMeld(List<int> cards) {
			List<int> c = cards.Distinct().OrderBy(Rank).ToList();
			if (c.Count < 3 || c.Count != cards.Count) return false;
			return c.All(x => Rank(x) == Rank(c[0]))
				|| (c.All(x => Suit(x) == Suit(c[0])) && Enumerable.Range(1, c.Count - 1).All(i => Rank(c[i]) == Rank(c[i - 1]) + 1));
		}

		static IEnumerable<List<int>> AllMelds(List<int> hand) {
			for (int mask = 7; mask < 1 << hand.Count; mask++) {
				List<int> s = hand.Where((c, i) => (mask >> i & 1) != 0).ToList();
				if (IsMeld(s)) yield return s;
			}
		}

		// The melds (at most three, disjoint) that leave the fewest cards, then the fewest points, in hand.
		public static List<List<int>> BestMelds(List<int> hand) {
			List<List<int>> all = AllMelds(hand).ToList(), best = new List<List<int>>();
			int least = int.MaxValue;
			Action<int, List<List<int>>> search = null;
			search = (from, chosen) => {
				List<int> left = hand.Where(c => !chosen.Any(x => x.Contains(c))).ToList();
				if (left.Count * 1000 + left.Sum(Points) < least) {
					least = left.Count * 1000 + left.Sum(Points);
					best = chosen.ToList();
				}
				for (int i = from; i < all.Count && chosen.Count < 3; i++) {
					if (all[i].All(left.Contains)) {
						chosen.Add(all[i]);
						search(i + 1, chosen);
						chosen.RemoveAt(chosen.Count - 1);
					}
				}
			};
			search(0, new List<List<int>>());
			return best;
		}

		static List<int> Loose(List<int> hand) {
			List<List<int>> melds = BestMelds(hand);
			return hand.Where(c => !melds.Any(x => x.Contains(c))).ToList();
		}

		Match MatchOf(Table t) {
			Match m;
			if (!matches.TryGetValue(t, out m)) matches[t] = m = new Match();
			return m;
		}

		public override void Deal(Table t) {
			Match m = MatchOf(t);
			List<Seat> seats = t.Seats.Where(x => x.InMatch).ToList();
			Seat first = seats.FirstOrDefault(x => x.Account.Uid == m.LastWinner) ?? seats[0];
			m.Deck.Clear();
			m.Deck.AddRange(Tables.Shuffle(t));
			m.Melds.Clear();
			m.Discards.Clear();
			m.Order.Clear();
			m.Order.AddRange(new[] { first }.Concat(Tables.After(t, first)).Distinct());
			m.Last = m.LastUid = 0;
			m.Taken = true;
			// Ten cards to the first player, nine to each next one in turn.
			foreach (Seat seat in m.Order) {
				int n = seat == first ? 10 : 9;
				seat.Hand.AddRange(m.Deck.Take(n));
				m.Deck.RemoveRange(0, n);
				m.Melds[seat] = new List<List<int>>();
				m.Discards[seat] = 0;
			}
			JArray order = new JArray(seats.Select(x => new JObject { ["7"] = x.Account.Uid }));
			foreach (Seat seat in seats)
				Tables.Send(seat, Reply.Ok(Mid.GET_POKER_NEW).With("matchNum", t.MatchNum).With("11", Join(seat.Hand)).With("begin_uid", first.Account.Uid)
					.With("order", order).With("o", m.Deck.Count));
			Tables.Turn(t, first);
		}

		public override JObject Act(Table t, Seat seat, JObject req) {
			Match m = MatchOf(t);
			if (req == null) {
				StandIn(t, seat, m);
				return null;
			}
			int mid = (int)req["mid"];
			int card = 0;
			string[] codes = ((string)req["cards"] ?? "").Split(new[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
			List<int> cards = codes.All(c => int.TryParse(c, out card) && seat.Hand.Contains(card)) ? codes.Select(int.Parse).Distinct().ToList() : new List<int>();
			bool layDown = m.Discards[seat] == 3;
			if ((mid == Mid.PHOM_BOC_BAI || mid == Mid.PHOM_AN_BAI) && m.Taken) return Reply.Fail(mid, "Bạn đã bốc hoặc ăn bài ở lượt này.");
			if (mid != Mid.PHOM_BOC_BAI && mid != Mid.PHOM_AN_BAI && !m.Taken) return Reply.Fail(mid, "Bạn cần bốc hoặc ăn bài trước.");
			if ((mid == Mid.PHOM_HA_BAI || mid == Mid.PHOM_GUI_BAI) && !layDown) return Reply.Fail(mid, "Chưa đến vòng hạ bài.");
			if ((mid == Mid.PHOM_HA_BAI || mid == Mid.PHOM_GUI_BAI) && cards.Count >= seat.Hand.Count) return Reply.Fail(mid, "Bạn cần giữ lại một lá để đánh.");
			switch (mid) {
				case Mid.PHOM_BOC_BAI:
					Draw(t, seat, m);
					return null;
				case Mid.PHOM_AN_BAI:
					if (m.LastUid == 0) return Reply.Fail(mid, "Chưa có lá bài nào để ăn.");
					if (!AllMelds(seat.Hand.Concat(new[] { m.Last }).ToList()).Any(x => x.Contains(m.Last)))
						return Reply.Fail(mid, "Lá bài này không tạo thành phỏm với bài của bạn, không ăn được.");
					seat.Hand.Add(m.Last);
					m.Taken = true;
					Tables.Push(t, Reply.Ok(Mid.PHOM_AN_BAI).With("uid", seat.Account.Uid).With("11", m.Last.ToString()).With("from", m.LastUid));
					m.LastUid = 0;
					return null;
				case Mid.PHOM_HA_BAI:
					if (!IsMeld(cards) || codes.Length != cards.Count) return Reply.Fail(mid, "Các lá bài chọn không tạo thành phỏm.");
					if (m.Melds[seat].Count == 3) return Reply.Fail(mid, "Bạn đã hạ đủ phỏm.");
					LayDown(t, seat, m, cards);
					return null;
				case Mid.PHOM_GUI_BAI:
					Seat to = t.Find((int?)req["uid"] ?? 0);
					int phom = (int?)req["phom"] ?? -1;
					if (m.Melds[seat].Count == 0) return Reply.Fail(mid, "Bạn cần hạ phỏm trước khi gửi bài.");
					if (to == null || to == seat || !m.Melds.ContainsKey(to) || phom < 0 || phom >= m.Melds[to].Count || cards.Count == 0
						|| codes.Length != cards.Count || !IsMeld(m.Melds[to][phom].Concat(cards).ToList()))
						return Reply.Fail(mid, "Không gửi được các lá bài này vào phỏm.");
					Send(t, seat, m, to, phom, cards);
					return null;
				case Mid.PHOM_U:
					if (Loose(seat.Hand).Count > 1) return Reply.Fail(mid, "Bài của bạn chưa Ù.");
					End(t, seat, m, true);
					return null;
				default:
					if (cards.Count != 1 || codes.Length != 1) return Reply.Fail(mid, "Chọn một lá bài để đánh.");
					Discard(t, seat, m, cards[0]);
					return null;
			}
		}

		void Draw(Table t, Seat seat, Match m) {
			int card = m.Deck[0];
			m.Deck.RemoveAt(0);
			seat.Hand.Add(card);
			m.Taken = true;
			// Only the player who draws sees the card.
			foreach (Seat x in t.Seats) {
				JObject r = Reply.Ok(Mid.PHOM_BOC_BAI).With("uid", seat.Account.Uid).With("o", m.Deck.Count);
				Tables.Send(x, x == seat ? r.With("11", card.ToString()) : r);
			}
		}

		void LayDown(Table t, Seat seat, Match m, List<int> meld) {
			seat.Hand.RemoveAll(meld.Contains);
			m.Melds[seat].Add(meld);
			Tables.Push(t, Reply.Ok(Mid.PHOM_HA_BAI).With("uid", seat.Account.Uid).With("11", Join(meld)).With("phom", m.Melds[seat].Count - 1));
		}

		void Send(Table t, Seat seat, Match m, Seat to, int phom, List<int> cards) {
			seat.Hand.RemoveAll(cards.Contains);
			m.Melds[to][phom].AddRange(cards);
			Tables.Push(t, Reply.Ok(Mid.PHOM_GUI_BAI).With("uid", seat.Account.Uid).With("to", to.Account.Uid).With("phom", phom).With("11", Join(cards)));
		}

		// Discards a card (none when the player on turn left) and passes the turn; the last discard of the fourth round ends the
		// match.
		void Discard(Table t, Seat seat, Match m, int card) {
			List<Seat> rest = t.Seats.Where(x => x.InMatch).ToList();
			if (card > 0) {
				seat.Hand.Remove(card);
				m.Discards[seat]++;
				m.Last = card;
				m.LastUid = seat.Account.Uid;
			}
			m.Taken = false;
			bool over = rest.All(x => m.Discards[x] >= 4);
			Seat next = over ? null : Enumerable.Range(1, m.Order.Count).Select(k => m.Order[(m.Order.IndexOf(seat) + k) % m.Order.Count]).First(rest.Contains);
			Tables.Push(t, Reply.Ok(Mid.MATCH_TURN_NEW).With("match_id", t.MatchId.ToString()).With("uid", seat.Account.Uid).With("11", card > 0 ? card.ToString() : "")
				.With("nextID", next == null ? 0 : next.Account.Uid).With("ha", next != null && m.Discards[next] == 3).With("o", m.Deck.Count));
			if (next != null) {
				Tables.Turn(t, next);
				return;
			}
			// Of those who laid a meld, the fewest points left in hand wins.
			End(t, rest.OrderBy(x => m.Melds[x].Count == 0 ? 1 : 0).ThenBy(x => x.Hand.Sum(Points)).First(), m, false);
		}

		void StandIn(Table t, Seat seat, Match m) {
			if (!m.Taken) Draw(t, seat, m);
			if (Loose(seat.Hand).Count <= 1) {
				End(t, seat, m, true);
				return;
			}
			if (m.Discards[seat] == 3) {
				foreach (List<int> meld in BestMelds(seat.Hand)) LayDown(t, seat, m, meld);
				foreach (int card in seat.Hand.ToList())
					foreach (Seat to in m.Melds.Keys.Where(x => x != seat && t.Seats.Contains(x)).ToList())
						for (int i = 0; i < m.Melds[to].Count && seat.Hand.Count > 1 && seat.Hand.Contains(card); i++)
							if (m.Melds[seat].Count > 0 && IsMeld(m.Melds[to][i].Concat(new[] { card }).ToList())) Send(t, seat, m, to, i, new List<int> { card });
			}
			List<int> loose = Loose(seat.Hand);
			Discard(t, seat, m, (loose.Count > 0 ? loose : seat.Hand).OrderBy(Points).Last());
		}

		void End(Table t, Seat winner, Match m, bool u) {
			m.LastWinner = winner.Account.Uid;
			Tables.End(t, winner, u ? 5 * t.MinBet : t.MinBet, won => Reply.Ok(u ? Mid.PHOM_U : Mid.MATCH_END).With("winner", winner.Account.Uid)
				.With("33", new JArray(won.Select(p => new JObject {
					["uid"] = p.Key.Account.Uid, ["30"] = p.Key.Account.Money, ["out"] = p.Key.Account.Money < t.MinBet, ["11"] = Join(p.Key.Hand), ["win"] = p.Value,
					["note"] = p.Key == winner ? (u ? "Ù" : "Nhất") : u ? "Thua" : m.Melds[p.Key].Count == 0 ? "Móm" : p.Key.Hand.Sum(Points) + " điểm"
				}))));
		}

		public override JObject Hand(Table t, Seat seat) { return null; }

		// A player left during the match: with one player left it wins; on its turn the turn passes on (a turn with no card).
		public override void Left(Table t, Seat seat) {
			List<Seat> rest = t.Seats.Where(x => x.InMatch).ToList();
			Match m = MatchOf(t);
			if (rest.Count == 1) End(t, rest[0], m, false);
			if (rest.Count <= 1) {
				t.Playing = false;
				return;
			}
			if (t.TurnUid == seat.Account.Uid) Discard(t, seat, m, 0);
		}
	}

	// Routes Phom's own turn requests (89 to 95 but the deal) to its rules, on the player's turn, as TableModule does 1104.
	public class PhomModule : IModule {
		public void Register(Server server) {
			foreach (int mid in new[] { Mid.PHOM_U, Mid.PHOM_GUI_BAI, Mid.PHOM_HA_BAI, Mid.PHOM_AN_BAI, Mid.PHOM_BOC_BAI, Mid.MATCH_TURN_NEW })
				server.On(mid, (s, req) => {
					Account me = AccountModule.Of(s);
					if (me == null) return Reply.None;
					Table t = server.Module<RoomModule>().Find((string)req["match_id"]);
					Seat seat = t == null || t.GameId != 4 ? null : t.Find(me.Uid);
					if (seat == null) return Reply.One(Reply.Fail(mid, RoomModule.Vanished));
					if (!t.Playing || !seat.InMatch) return Reply.One(Reply.Fail(mid, "Ván chơi chưa bắt đầu."));
					if (t.TurnUid != me.Uid) return Reply.One(Reply.Fail(mid, "Chưa đến lượt của bạn."));
					JObject r = server.Module<TableModule>().RulesOf(t).Act(t, seat, req);
					return r == null ? Reply.None : Reply.One(r);
				});
		}
	}
}
