// Part of the stand-in game server (stubs/GameServer): the play at a table, common to the card games. Seats come from
// RoomModule (its Seated and Left events); each game's deal, turns and end are a TableRules class (TienLenRules, ...).
// Handled here: ready (1110), start (1108), turn (1104, relayed to the table), hand request (1112), quit (1116, answered
// 1103), kick (1117), chat (1300), invite list (1310), invitation (1101), player info (1210) and add friend (1204);
// pushed: joins (1106), leaves (1103), owner change (1117, when the owner does not start in OwnerWait).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace GameServer {
	// One game's rules at the table (found by reflection, like the modules). Start has marked the seats InMatch, cleared their
	// hands, set Playing and counted MatchNum; the rules deal, play the turns and end the match through the TableModule.
	public abstract class TableRules {
		public TableModule Tables;
		public abstract bool Serves(int gameId);
		// Deals the seats in match and sends each player its deal; then gives the first turn (Tables.Turn).
		public abstract void Deal(Table t);
		// The seat whose turn it is acts: req is the player's 1104 request, null for a stand-in (the rules choose).
		// Returns the reply refusing the action, or null once the action is relayed and the turn passed on.
		public abstract JObject Act(Table t, Seat seat, JObject req);
		// The player's hand resent on request (1112 during a match).
		public abstract JObject Hand(Table t, Seat seat);
		// A seat in the match left the table (quit or a closed connection).
		public abstract void Left(Table t, Seat seat);
		// Whether a seat in the match may act out of turn (every player at once, as in Xi To's open-card choice).
		public virtual bool OutOfTurn(Table t, Seat seat, JObject req) { return false; }
		// Adds what a seat joining (or rejoining) the table during the match sees of it to its join reply.
		public virtual void Joining(Table t, Seat seat, JObject join) { }
		// Whether the seat may act now (Ba Cay's players all bet at once).
		public virtual bool OnTurn(Table t, Seat seat) { return t.TurnUid == seat.Account.Uid; }
	}

	public class TableModule : IModule {
		// How long a stand-in takes to act or to start a table it owns, and how long a player owning a table may wait
		// before starting once everyone is ready.
		public TimeSpan StandInDelay = TimeSpan.FromMilliseconds(600);
		public TimeSpan OwnerWait = TimeSpan.FromSeconds(30);
		// The deck order of a deal (cards 1..52); tests may set it.
		public Func<Table, List<int>> Shuffle;
		// Idle stand-in players of the waiting room, listed for invitations; an invited one joins the table.
		public readonly List<Account> Lobby = new List<Account> {
			new Account { Uid = 901, Name = "Hà", Money = 800000, Level = 4 }, new Account { Uid = 902, Name = "Phương", Money = 300000, Level = 7 },
			new Account { Uid = 903, Name = "Quân", Money = 1200000, Level = 9 }
		};

		readonly List<TableRules> rules = new List<TableRules>();
		readonly Random random = new Random();
		Server server;
		RoomModule rooms;

		public void Register(Server server) {
			this.server = server;
			rooms = server.Module<RoomModule>();
			Shuffle = t => Enumerable.Range(1, 52).OrderBy(c => random.Next()).ToList();
			foreach (Type type in typeof(TableRules).Assembly.GetTypes().Where(x => x.IsSubclassOf(typeof(TableRules)) && !x.IsAbstract).OrderBy(x => x.FullName)) {
				TableRules r = (TableRules)Activator.CreateInstance(type);
				r.Tables = this;
				rules.Add(r);
			}
			rooms.Seated += Seated;
			rooms.Left += Left;
			server.On(Mid.MATCH_READY, (s, req) => AtTable(s, req, Mid.MATCH_READY, (t, seat) => {
				if (t.Playing) return null;
				seat.Ready = true;
				Push(t, Reply.Ok(Mid.MATCH_READY).With("uid", seat.Account.Uid));
				CheckStart(t);
				return null;
			}));
			server.On(Mid.MATCH_START, (s, req) => AtTable(s, req, Mid.MATCH_START, (t, seat) => {
				if (t.Playing || t.OwnerUid != seat.Account.Uid) return null;
				if (t.Seats.Count < 2) return Reply.Notice(Mid.MATCH_START, "Bàn cần ít nhất 2 người chơi để bắt đầu.");
				if (!AllReady(t)) return Reply.Notice(Mid.MATCH_START, "Chờ người chơi khác sẵn sàng.");
				return Start(t) ? null : Reply.Notice(Mid.MATCH_START, "Bàn này chưa chơi được.");
			}));
			server.On(Mid.MATCH_TURN, (s, req) => AtTable(s, req, Mid.MATCH_TURN, (t, seat) => {
				if (!t.Playing || !seat.InMatch) return Reply.Fail(Mid.MATCH_TURN, "Ván chơi chưa bắt đầu.");
				if (!RulesOf(t).OnTurn(t, seat) && !RulesOf(t).OutOfTurn(t, seat, req)) return Reply.Fail(Mid.MATCH_TURN, "Chưa đến lượt của bạn.");
				return RulesOf(t).Act(t, seat, req);
			}));
			server.On(Mid.GET_POKER, (s, req) => AtTable(s, req, Mid.GET_POKER, (t, seat) => t.Playing && seat.InMatch ? RulesOf(t).Hand(t, seat) : null));
			server.On(Mid.OUT, (s, req) => {
				// Leaves the table (a vanished one too) and tells the player its money.
				Account me = AccountModule.Of(s);
				if (me == null) return Reply.None;
				rooms.Leave(s);
				return Reply.One(Reply.Ok(Mid.MATCH_CANCEL).With("uid", me.Uid).With("30", me.Money));
			});
			server.On(Mid.KICK_OUT, (s, req) => AtTable(s, req, Mid.KICK_OUT, (t, seat) => {
				Seat kicked = t.Find((int?)req["uid"] ?? 0);
				if (t.OwnerUid != seat.Account.Uid || kicked == null || kicked == seat) return null;
				if (t.Playing) return Reply.Notice(Mid.KICK_OUT, "Không thể đuổi người chơi khi bàn đang chơi.");
				Push(t, Reply.Ok(Mid.KICK_OUT).With("uid", kicked.Account.Uid).With("newOwner", t.OwnerUid).With("match_id", t.MatchId));
				t.Leave(kicked.Account.Uid);
				return null;
			}));
			server.On(Mid.CHAT, (s, req) => AtTable(s, req, Mid.CHAT, (t, seat) => {
				string msg = (string)req["msg"] ?? "";
				Push(t, Reply.Ok(Mid.CHAT).With("sender", seat.Account.Name).With("msg", msg.Length > 200 ? msg.Substring(0, 200) : msg));
				return null;
			}));
			server.On(Mid.LIST_INVITED_PLAY, (s, req) => {
				Account me = AccountModule.Of(s);
				if (me == null) return Reply.None;
				FriendModule friends = server.Module<FriendModule>();
				IEnumerable<Account> idle = Idle().Where(a => a.Uid != me.Uid && ((int?)req["t"] != 2 || friends.IsFriend(me, a)));
				return Reply.One(Reply.Ok(Mid.LIST_INVITED_PLAY).With("list", new JArray(idle.Take(8).Select(a => new JObject { ["a"] = a.Name, ["level"] = a.Level, ["30"] = a.Money }))));
			});
			server.On(Mid.MATCH_INVITED, (s, req) => AtTable(s, req, Mid.MATCH_INVITED, (t, seat) => {
				string name = (string)req["a"] ?? "";
				Session to = server.FindSession(name);
				Account lobby = Lobby.FirstOrDefault(a => a.Name == name);
				if (to != null) rooms.Invite(t, seat.Account.Name, to);
				else if (lobby != null) Later(t, () => { if (!t.Full && Idle().Contains(lobby)) SitStandIn(t, lobby); });
				else return Reply.Notice(Mid.MATCH_INVITED, "Người chơi " + name + " không còn trực tuyến.");
				return Reply.Notice(Mid.MATCH_INVITED, "Đã gửi lời mời tới " + name + ".");
			}));
		}

		// Runs a request of a player seated at the table of its "match_id" (or at any table).
		IEnumerable<JObject> AtTable(Session s, JObject req, int mid, Func<Table, Seat, JObject> handle) {
			Account me = AccountModule.Of(s);
			if (me == null) return Reply.None;
			string id = (string)req["match_id"];
			Table t = id != null ? rooms.Find(id) : rooms.Tables.FirstOrDefault(x => x.Find(me.Uid) != null);
			Seat seat = t == null ? null : t.Find(me.Uid);
			if (seat == null) return Reply.One(Reply.Fail(mid, RoomModule.Vanished));
			JObject r = handle(t, seat);
			return r == null ? Reply.None : Reply.One(r);
		}

		public TableRules RulesOf(Table t) { return rules.FirstOrDefault(r => r.Serves(t.GameId)); }

		// Pushes a reply to every player seated at the table.
		public void Push(Table t, JObject reply) { server.Push(t.Sessions, reply); }

		// Sends a reply to a seat's player (none for a stand-in).
		public void Send(Seat seat, JObject reply) {
			if (seat.Session != null && seat.Session.IsOpen) server.Push(seat.Session, reply);
		}

		// Runs an action on the table after StandInDelay (or the given delay), under the server's lock, unless a match
		// started or ended meanwhile.
		public void Later(Table t, Action action, TimeSpan? delay = null) {
			int num = t.MatchNum;
			bool playing = t.Playing;
			Task.Delay(delay ?? StandInDelay).ContinueWith(_ => {
				lock (server.Sync) {
					if (!server.Running || t.MatchNum != num || t.Playing != playing || !rooms.Tables.Contains(t)) return;
					try { action(); } catch (Exception e) { Server.Warn("table " + t.MatchId + ": " + e); }
				}
			});
		}

		// Gives the turn to a seat; a stand-in acts after StandInDelay.
		public void Turn(Table t, Seat seat) {
			t.TurnUid = seat.Account.Uid;
			if (seat.Session == null) Later(t, () => { if (t.TurnUid == seat.Account.Uid) RulesOf(t).Act(t, seat, null); });
		}

		// The seats in match after the given one, in table order (wrapping round, the given one last).
		public IEnumerable<Seat> After(Table t, Seat seat) {
			List<Seat> match = t.Seats.Where(x => x.InMatch).ToList();
			int i = match.IndexOf(seat);
			return Enumerable.Range(1, match.Count).Select(k => match[(i + k) % match.Count]);
		}

		// Starts a match: the seats are dealt in and the game's rules deal.
		public bool Start(Table t) {
			TableRules r = RulesOf(t);
			if (r == null) return false;
			t.Playing = true;
			t.MatchNum++;
			foreach (Seat seat in t.Seats) {
				seat.InMatch = true;
				seat.Hand.Clear();
			}
			r.Deal(t);
			return true;
		}

		// Ends a match with a winner: each other seat in match pays it loss (at most its money). Pushes the game's end reply,
		// made from the money each seat won (negative: lost), and returns the table to waiting.
		public void End(Table t, Seat winner, long loss, Func<Dictionary<Seat, long>, JObject> endReply) {
			Dictionary<Seat, long> won = t.Seats.Where(x => x.InMatch).ToDictionary(x => x, x => 0L);
			foreach (Seat seat in won.Keys.ToList()) {
				if (seat == winner) continue;
				long pay = Math.Min(loss, seat.Account.Money);
				won[seat] = -pay;
				won[winner] += pay;
			}
			End(t, won, endReply);
		}

		// Ends a match the rules settled: each seat in match wins the given money (negative: loses it), as End does.
		public void End(Table t, Dictionary<Seat, long> won, Func<Dictionary<Seat, long>, JObject> endReply) {
			foreach (KeyValuePair<Seat, long> p in won) {
				p.Key.Account.Money += p.Value;
				if (p.Value > 0) p.Key.Account.Win++;
				if (p.Value < 0) p.Key.Account.Lose++;
			}
			t.Playing = false;
			t.TurnUid = 0;
			foreach (Seat seat in t.Seats) {
				seat.InMatch = false;
				if (seat.Session != null) seat.Ready = false;
			}
			Push(t, endReply(won));
			t.LastTime = DateTime.Now;
			CheckStart(t);
		}

		bool AllReady(Table t) { return t.Seats.All(x => x.Ready || x.Account.Uid == t.OwnerUid); }

		// Once everyone is ready, a stand-in owner starts the table; a player owning it who waits too long loses the table to
		// the next seat (1117 with the new owner).
		void CheckStart(Table t) {
			if (t.Playing || t.Seats.Count < 2 || !AllReady(t) || !t.Sessions.Any() || RulesOf(t) == null) return;
			Seat owner = t.Find(t.OwnerUid);
			if (owner.Session == null) {
				Later(t, () => { if (t.OwnerUid == owner.Account.Uid && t.Seats.Count >= 2 && AllReady(t)) Start(t); });
				return;
			}
			Later(t, () => {
				if (t.OwnerUid != owner.Account.Uid || t.Seats.Count < 2 || !AllReady(t)) return;
				Seat next = t.Seats[(t.Seats.IndexOf(owner) + 1) % t.Seats.Count];
				t.OwnerUid = next.Account.Uid;
				owner.Ready = false;
				Push(t, Reply.Ok(Mid.KICK_OUT).With("uid", owner.Account.Uid).With("newOwner", next.Account.Uid).With("match_id", t.MatchId));
				CheckStart(t);
			}, OwnerWait);
		}

		// A player sat down: the others see the seat (1106, the seat's entry of the join reply).
		void Seated(Table t, Seat seat) {
			JObject joined = (JObject)t.Players()[t.Seats.IndexOf(seat)];
			joined.Merge(Reply.Ok(Mid.MATCH_JOINED));
			server.Push(t.Sessions.Where(x => x != seat.Session), joined);
			CheckStart(t);
		}

		// Seats a stand-in (an invited lobby player) at the table, telling the others (RoomModule.SeatStandIns does the same).
		public Seat SitStandIn(Table t, Account a) {
			lock (server.Sync) {
				Seat seat = t.Sit(a, null);
				Seated(t, seat);
				return seat;
			}
		}

		// Takes a player away from the table, telling the others.
		public void Leave(Table t, int uid) {
			lock (server.Sync) {
				Seat seat = t.Find(uid);
				if (seat != null && t.Leave(uid)) Left(t, seat);
			}
		}

		// A player left: the others see it (1103 with the owner after it), the match goes on without it.
		void Left(Table t, Seat seat) {
			Push(t, Reply.Ok(Mid.MATCH_CANCEL).With("uid", seat.Account.Uid).With("newOwner", t.OwnerUid));
			if (t.Playing && seat.InMatch) RulesOf(t).Left(t, seat);
		}

		IEnumerable<Account> Idle() {
			HashSet<int> seated = new HashSet<int>(rooms.Tables.SelectMany(t => t.Seats).Select(x => x.Account.Uid));
			return server.Sessions.Select(AccountModule.Of).Where(a => a != null).Concat(Lobby).Where(a => !seated.Contains(a.Uid)).Distinct();
		}

		public Account FindAccount(int uid) {
			return server.Module<AccountModule>().Accounts.Concat(Lobby).Concat(rooms.Tables.SelectMany(t => t.Seats).Select(x => x.Account)).FirstOrDefault(a => a.Uid == uid);
		}

	}
}
