// Part of the stand-in game server (stubs/GameServer): Tai Xiu (game 18), one table whose rounds run on a timer with the
// config's times ("d" betting, "c" dealer, "e" end): round start (101), betting closed (102), result (103 with three dice
// from a random source, then 48 for the win animation); join (1105 with "v" 18), bets (100), the player's bets (108), the
// launcher's time (12) and quit (1116). A bet is paid double on the winning side (sum 11 to 18 Tai, 3 to 10 Xiu).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace GameServer {
	public class TaiXiuModule : IModule {
		public const string MatchId = "TX18";
		public const int Tai = 1, Xiu = 2;

		// One line of a player's history: the stake on one side in one round (signed: + Tai, - Xiu) and its result.
		public class Row {
			public int Num, Pot;
			public long Bet, Win;
			public string Time, Result = "";
		}

		public int Status = 1, MatchNum, Winner; // Status 1 waiting, 2 betting; Winner 0 until the dice are thrown
		public int[] Dice;
		public readonly List<int> Results = new List<int>();
		public readonly Dictionary<Account, List<Row>> History = new Dictionary<Account, List<Row>>();
		readonly HashSet<Session> players = new HashSet<Session>();
		readonly Dictionary<Account, long[]> bets = new Dictionary<Account, long[]>(); // this round's [Tai, Xiu] stakes
		readonly Random random = new Random();
		Server server;
		Timer timer;
		Action next;
		DateTime phaseEnd;

		public void Register(Server server) {
			this.server = server;
			server.Started += () => { lock (server.Sync) { timer = new Timer(_ => Tick()); StartRound(); } };
			server.Stopping += () => { lock (server.Sync) { timer.Dispose(); timer = null; } };
			server.SessionClosed += s => players.Remove(s);
			server.On(Mid.MATCH_JOIN, req => (int?)req["v"] == 18, (s, req) => {
				players.Add(s);
				return Reply.One(Reply.Ok(Mid.MATCH_JOIN).With("v", 18).With("8", MatchId).With("h", MatchNum).With("e", Status).With("f", TimeLeft())
					.With("a", Side(Tai)).With("b", Side(Xiu)).With("c", Stake(AccountModule.Of(s))).With("d", string.Join("#", Results.Skip(Math.Max(0, Results.Count - 12)))));
			});
			server.On(Mid.OUT, req => (string)req["match_id"] == MatchId, (s, req) => { players.Remove(s); return Reply.None; });
			server.On(Mid.TAI_XIU_DETAIL_MATCH, (s, req) => Reply.One(Reply.Ok(Mid.TAI_XIU_DETAIL_MATCH).With("a", Status).With("b", TimeLeft())));
			server.On(Mid.TAI_XIU_MATCH_INFO, (s, req) => Reply.One(Winner == 0 ? Reply.Ok(Mid.TAI_XIU_MATCH_INFO) : Reply.Ok(Mid.TAI_XIU_MATCH_INFO).With("a", Winner)));
			server.On(Mid.TAI_XIU_BET, Bet);
			server.On(Mid.HISTORY_TAI_XIU, (s, req) => {
				Account a = AccountModule.Of(s);
				IEnumerable<Row> rows = a != null && History.ContainsKey(a) ? History[a] : new List<Row>();
				return Reply.One(Reply.Ok(Mid.HISTORY_TAI_XIU).With("list", new JArray(rows.Take(10).Select(r => new JObject {
					["match_id"] = MatchId + "-" + r.Num, ["num"] = r.Num, ["time"] = r.Time, ["bet"] = r.Bet, ["pot"] = r.Pot, ["result"] = r.Result, ["win"] = r.Win }))));
			});
		}

		IEnumerable<JObject> Bet(Session s, JObject req) {
			Account a = AccountModule.Of(s);
			long money = (long?)req["money"] ?? 0, amount = Math.Abs(money);
			if (a == null || Status != 2) return Reply.One(Reply.Fail(Mid.TAI_XIU_BET, "Đã hết thời gian đặt cược."));
			if (amount > a.Money) return Reply.One(Reply.Fail(Mid.TAI_XIU_BET, "Bạn không đủ tiền để đặt cược."));
			long[] stake;
			if (!bets.TryGetValue(a, out stake)) bets[a] = stake = new long[2];
			int side = money > 0 ? Tai : Xiu;
			stake[side - 1] += amount;
			a.Money -= amount;
			List<Row> rows;
			if (!History.TryGetValue(a, out rows)) History[a] = rows = new List<Row>();
			Row row = rows.FirstOrDefault(r => r.Num == MatchNum && (r.Bet > 0) == (side == Tai));
			if (row == null) rows.Insert(0, row = new Row { Num = MatchNum, Time = DateTime.Now.ToString("HH:mm:ss") });
			row.Bet += money;
			return Reply.One(Reply.Ok(Mid.TAI_XIU_BET).With("a", side == Tai ? stake[0] : -stake[1]).With("b", Side(Tai)).With("c", Side(Xiu)).With("5", a.Money));
		}

		GameTime Times { get { return server.Config.TimeOf(18); } }

		void Tick() { lock (server.Sync) { if (timer != null) next(); } }

		void After(int seconds, Action then) {
			next = then;
			timer.Change(seconds * 1000, Timeout.Infinite);
		}

		void StartRound() {
			MatchNum++;
			Status = 2;
			Winner = 0;
			phaseEnd = DateTime.UtcNow.AddSeconds(Times.Duration);
			server.Push(players, Reply.Ok(Mid.TAI_XIU_GET_POKER).With("a", MatchNum));
			After(Times.Duration, EndBets);
		}

		void EndBets() {
			Status = 1;
			phaseEnd = DateTime.UtcNow.AddSeconds(Times.DealerTime + Times.EndTime);
			foreach (Session s in players) {
				Account a = AccountModule.Of(s);
				server.Push(s, Reply.Ok(Mid.TAI_XIU_END_BET).With("a", Side(Tai)).With("b", Side(Xiu)).With("c", Stake(a)).With("d", 0).With("5", a == null ? 0 : a.Money));
			}
			After(Times.DealerTime, Throw);
		}

		void Throw() {
			Dice = new[] { random.Next(1, 7), random.Next(1, 7), random.Next(1, 7) };
			Winner = Dice.Sum() >= 11 ? Tai : Xiu;
			Results.Add(Winner);
			Dictionary<Account, long> net = new Dictionary<Account, long>();
			foreach (KeyValuePair<Account, long[]> bet in bets) {
				bet.Key.Money += 2 * bet.Value[Winner - 1];
				net[bet.Key] = bet.Value[Winner - 1] - bet.Value[2 - Winner];
				foreach (Row r in History[bet.Key].Where(r => r.Num == MatchNum)) {
					r.Pot = Winner;
					r.Result = string.Join("-", Dice) + " (" + Dice.Sum() + ")";
					r.Win = (r.Bet > 0) == (Winner == Tai) ? Math.Abs(r.Bet) : -Math.Abs(r.Bet);
				}
			}
			foreach (Session s in server.Sessions.Where(s => players.Contains(s) || (AccountModule.Of(s) != null && net.ContainsKey(AccountModule.Of(s))))) {
				Account a = AccountModule.Of(s);
				long won = a != null && net.ContainsKey(a) ? net[a] : 0;
				server.Push(s, Reply.Ok(Mid.TAI_XIU_END_MATCH).With("a", string.Join("#", Dice)).With("b", Winner).With("c", won).With("5", a == null ? 0 : a.Money));
			}
			server.Push(players, Reply.Ok(Mid.TAI_XIU_MATCH_INFO).With("a", Winner));
			bets.Clear();
			After(Times.EndTime, StartRound);
		}

		int TimeLeft() { return Math.Max(0, (int)Math.Ceiling((phaseEnd - DateTime.UtcNow).TotalSeconds)); }

		string Side(int side) { return bets.Values.Count(b => b[side - 1] > 0) + "#" + bets.Values.Sum(b => b[side - 1]); }

		long Stake(Account a) {
			long[] stake;
			if (a == null || !bets.TryGetValue(a, out stake)) return 0;
			return stake[0] > 0 ? stake[0] : -stake[1];
		}
	}
}
