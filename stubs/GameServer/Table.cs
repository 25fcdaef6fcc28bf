// Part of the stand-in game server (stubs/GameServer): one table of a game's rooms, its seats and the replies that describe it
// (the room list entry, the join replies 1105/96, the new-table reply 1100, the admin entries 30/31).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer {
	public class Seat {
		public Account Account;
		public Session Session;	// null for a stand-in player
		public bool Ready;
		public bool InMatch;	// dealt into the match being played
		public readonly List<int> Hand = new List<int>();
	}

	public class Table {
		public int GameId, MatchId, Tier, Capacity, OwnerUid, MatchNum;
		public long MinBet;
		public bool Playing;
		public int TurnUid;	// whose turn it is while Playing (TableModule)
		public DateTime LastTime = DateTime.Now;
		public readonly List<Seat> Seats = new List<Seat>();

		// Seats per game, as the client's AppConfig.GetCapacityGame.
		public static int CapacityOf(int gameId) {
			if (gameId == 13 || gameId == 2 || gameId == 3) return 6;
			if (gameId == 17) return 8;
			if (gameId == 10) return 32;
			return 4;
		}

		public bool Full { get { return Seats.Count >= Capacity; } }

		public Seat Find(int uid) { return Seats.FirstOrDefault(s => s.Account.Uid == uid); }

		// The open sessions of the real players seated here.
		public IEnumerable<Session> Sessions { get { return Seats.Where(s => s.Session != null && s.Session.IsOpen).Select(s => s.Session).ToList(); } }

		// Seats a player (session null for a stand-in); the first one seated owns the table.
		public Seat Sit(Account account, Session session) {
			Seat seat = new Seat { Account = account, Session = session, Ready = session == null };
			Seats.Add(seat);
			if (Seats.Count == 1) OwnerUid = account.Uid;
			LastTime = DateTime.Now;
			return seat;
		}

		// Removes a player; the owner's place passes to the next seat.
		public bool Leave(int uid) {
			Seat seat = Find(uid);
			if (seat == null) return false;
			Seats.Remove(seat);
			if (OwnerUid == uid) OwnerUid = Seats.Count > 0 ? Seats[0].Account.Uid : 0;
			LastTime = DateTime.Now;
			return true;
		}

		// An entry of the waiting list (1201), read by RoomModel.pasterDataMatch.
		public string ListEntry() { return MatchId + "#" + MinBet + "#" + Seats.Count + "#" + Capacity; }

		// An entry of the admin list (30), read by RoomModel.PasterDataAdminTool.
		public JObject AdminEntry() {
			return new JObject { ["match_id"] = MatchId, ["28"] = MinBet, ["players"] = Seats.Count, ["capacity"] = Capacity };
		}

		// The admin detail (31), read by DetailMatchModel.
		public JObject DetailReply() {
			return Reply.Ok(Mid.GET_DETAIL_MATCH_ADMIN).With("a", MatchNum).With("c", Playing ? 1 : 0).With("d", LastTime.ToString("HH:mm dd/MM/yyyy"))
				.With("b", new JArray(Seats.Select(s => new JObject { ["id"] = s.Account.Uid, ["name"] = s.Account.Name })));
		}

		// A new table opened by the player (1100), read by NewGameModel.
		public JObject NewReply() {
			return Reply.Ok(Mid.MATCH_NEW).With("match_id", MatchId.ToString()).With("28", MinBet).With("capacity", Capacity)
				.With("30", Seats.Count > 0 ? Seats[0].Account.Money : 0);
		}

		// The join reply: 96 with PasterDataPhomJoin's keys for Phom (4), else 1105 with MatchManager.pasterDataMatch's
		// (pasterDataPokerMatch's for Poker 3, XocDiaComponent's for Xoc Dia 17).
		public JObject JoinReply() {
			if (GameId == 4)
				return Reply.Ok(Mid.MATCH_JOIN_NEW).With("8", MatchId.ToString()).With("j", MinBet).With("l", Capacity).With("g", Playing ? 1 : 0)
					.With("k", MatchNum).With("m", OwnerUid).With("n", "").With("h", 0).With("i", 0).With("o", 0).With("p", "").With("f", Players());
			JObject r = Reply.Ok(Mid.MATCH_JOIN).With("joinZone", GameId).With("match_id", MatchId.ToString()).With("28", MinBet)
				.With("capacity", Capacity).With("isPlaying", Playing).With("matchNum", MatchNum).With("roomOwner_id", OwnerUid);
			if (GameId == 3)
				return r.With("f", 0).With("a", OwnerUid).With("b", 0).With("c", 0).With("d", "").With("e", 0).With("g", MinBet).With("h", MinBet).With("s", Players());
			if (GameId == 17)
				r.With("dealerId", 0).With("matchStatus", 0).With("10", new JArray(Enumerable.Range(1, 6).Select(p => new JObject { ["7"] = p, ["6"] = 0, ["5"] = 0 })));
			return r.With("table_values", Players());
		}

		// The seated players as UserModel.PasterDataInGame reads them.
		public JArray Players() {
			return new JArray(Seats.Select(s => new JObject {
				["uid"] = s.Account.Uid, ["a"] = s.Account.Name, ["30"] = s.Account.Money, ["level"] = s.Account.Level,
				["avatar"] = s.Account.Avatar, ["ready"] = s.Ready || s.Account.Uid == OwnerUid,
				["observe"] = Playing && !s.InMatch
			}));
		}
	}
}
