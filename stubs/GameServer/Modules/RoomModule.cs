// Part of the stand-in game server (stubs/GameServer): the rooms of each game by tier and their tables (with seated
// stand-in players), the waiting list (1201), join and quick join (1105/96 to a table, 1100 for a new one),
// invitations (1101 pushed), and the admin tools (30 and 31 over HTTP, 32 cancel).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer {
	public class RoomModule : IModule {
		// Minimum bets of the seeded tables per tier (1 beginners, 2 rich players, 3 VIP).
		public static readonly long[][] TierBets = { new long[] { 100, 200, 500 }, new long[] { 5000, 10000, 20000 }, new long[] { 50000, 100000, 200000 } };
		static readonly string[] StandInNames = { "Tuấn", "Lan", "Hùng", "Mai", "Minh", "Hoa", "Nam", "Linh" };

		public readonly List<Table> Tables = new List<Table>();
		// A player sat down at or left a table (TableModule tells the table).
		public event Action<Table, Seat> Seated, Left;
		Server server;
		int lastMatchId = 100, lastStandIn;

		public void Register(Server server) {
			this.server = server;
			// Each game of the home list (the config's, Poker and Phom) has per tier a table with one stand-in,
			// a full one and one with two.
			foreach (int game in server.Config.GameIds.Union(new[] { 3, 4 }))
				for (int tier = 1; tier <= 3; tier++) {
					long[] bets = TierBets[tier - 1];
					SeatStandIns(Open(game, tier, bets[0]), 1);
					Table full = Open(game, tier, bets[1]);
					SeatStandIns(full, full.Capacity);
					SeatStandIns(Open(game, tier, bets[2]), 2);
				}
			server.On(Mid.GET_WAITING_LIST, (s, req) => Reply.One(Reply.Ok(Mid.GET_WAITING_LIST).With("list",
				new JArray(Tables.Where(t => t.GameId == (int)req["v"] && t.Tier == (int)req["t"]).Select(t => t.ListEntry())))));
			server.On(Mid.MATCH_JOIN, (s, req) => Join(s, req, Mid.MATCH_JOIN));
			server.On(Mid.MATCH_JOIN_NEW, (s, req) => Join(s, req, Mid.MATCH_JOIN_NEW));
			server.On(Mid.MATCH_NEW, (s, req) => Join(s, req, Mid.MATCH_NEW));
			server.OnHttp(Mid.GET_LIST_ADMIN_ROOM, args => !IsAdmin(args) ? NotAdmin(Mid.GET_LIST_ADMIN_ROOM) : Reply.Ok(Mid.GET_LIST_ADMIN_ROOM)
				.With("l", new JArray(Tables.Where(t => t.GameId.ToString() == args["v"]).Select(t => t.AdminEntry()))));
			server.OnHttp(Mid.GET_DETAIL_MATCH_ADMIN, args => {
				if (!IsAdmin(args)) return NotAdmin(Mid.GET_DETAIL_MATCH_ADMIN);
				Table t = Find(args["match_id"]);
				return t == null ? Reply.Fail(Mid.GET_DETAIL_MATCH_ADMIN, Vanished) : t.DetailReply();
			});
			server.On(Mid.CANCEL_MATCH_ADMIN, (s, req) => {
				Account account = AccountModule.Of(s);
				if (account == null || !account.Admin) return Reply.One(NotAdmin(Mid.CANCEL_MATCH_ADMIN));
				Table t = Find((string)req["match_id"]);
				if (t == null) return Reply.One(Reply.Fail(Mid.CANCEL_MATCH_ADMIN, Vanished));
				Remove(t);
				return Reply.One(Reply.Ok(Mid.CANCEL_MATCH_ADMIN));
			});
			server.SessionClosed += Leave;
		}

		public const string Vanished = "Bàn chơi không còn tồn tại.";
		public const string TableFull = "Bàn chơi đã đủ người.";

		public Table Find(string matchId) {
			lock (server.Sync) return Tables.FirstOrDefault(t => t.MatchId.ToString() == matchId);
		}

		// Opens an empty table of a game in a tier.
		public Table Open(int gameId, int tier, long minBet) {
			lock (server.Sync) {
				Table t = new Table { GameId = gameId, MatchId = ++lastMatchId, Tier = tier, MinBet = minBet, Capacity = Table.CapacityOf(gameId) };
				Tables.Add(t);
				return t;
			}
		}

		public void Remove(Table t) {
			lock (server.Sync) Tables.Remove(t);
		}

		// Seats n stand-in players (accounts of their own, not in AccountModule) at the table.
		public void SeatStandIns(Table t, int n) {
			lock (server.Sync)
				for (int i = 0; i < n && !t.Full; i++) {
					int k = ++lastStandIn;
					Seat seat = t.Sit(new Account { Uid = k, Name = StandInNames[k % StandInNames.Length] + k, Money = 1000000, Level = 1 + k % 10 }, null);
					Seated?.Invoke(t, seat);
				}
		}

		// Takes the session's player out of any table it sits at.
		public void Leave(Session s) {
			Account account = AccountModule.Of(s);
			if (account == null) return;
			lock (server.Sync) foreach (Table t in Tables) { Seat seat = t.Find(account.Uid); if (t.Leave(account.Uid)) Left?.Invoke(t, seat); }
		}

		// Pushes an invitation to the table to a player (1101, read by InvitedModel); RoomScene shows it.
		public void Invite(Table t, string from, Session to) {
			server.Push(to, Reply.Ok(Mid.MATCH_INVITED).With("match_id", t.MatchId.ToString()).With("v", t.GameId)
				.With("content", from + " mời bạn vào bàn " + t.MatchId + ", cược " + t.MinBet));
		}

		// Join a table by id, or quick join ("quick": the first table of the game with a free seat, else a new table the
		// player owns, answered with 1100). The reply is the table's JoinReply (1105, 96 for Phom).
		IEnumerable<JObject> Join(Session s, JObject req, int mid) {
			Account account = AccountModule.Of(s);
			if (account == null) return Reply.None;
			int game = (int)req["v"];
			Table t;
			if ((bool?)req["quick"] ?? false) {
				t = Tables.FirstOrDefault(x => x.GameId == game && !x.Full);
				if (t == null) {
					Leave(s);
					t = Open(game, 1, TierBets[0][0]);
					Seat seat = t.Sit(account, s);
					Seated?.Invoke(t, seat);
					return Reply.One(t.NewReply());
				}
			} else {
				t = Tables.FirstOrDefault(x => x.MatchId.ToString() == (string)req["match_id"] && x.GameId == game);
				if (t == null) return Reply.One(Reply.Fail(mid, Vanished));
				if (t.Full && t.Find(account.Uid) == null) return Reply.One(Reply.Fail(mid, TableFull));
			}
			if (t.Find(account.Uid) == null) {
				Leave(s);
				Seat seat = t.Sit(account, s);
				Seated?.Invoke(t, seat);
			}
			JObject reply = t.JoinReply();
			TableRules rules = t.Playing ? server.Module<TableModule>().RulesOf(t) : null;
			if (rules != null) rules.Joining(t, t.Find(account.Uid), reply);
			return Reply.One(reply);
		}

		bool IsAdmin(IDictionary<string, string> args) {
			string uid;
			args.TryGetValue("uid", out uid);
			return server.Module<AccountModule>().Accounts.Any(a => a.Admin && a.Uid.ToString() == uid);
		}

		static JObject NotAdmin(int mid) { return Reply.Fail(mid, "Bạn không có quyền quản trị."); }
	}
}
