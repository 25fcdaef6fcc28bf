// Part of the stand-in game server (stubs/GameServer): the values of the config reply (mid 1506), read by handlers and tests.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer {
	public class GameTime {
		public int GameId, Duration, DealerTime, EndTime;
		public GameTime(int gameId, int duration, int dealerTime, int endTime) { GameId = gameId; Duration = duration; DealerTime = dealerTime; EndTime = endTime; }
	}

	public class Config {
		// The store purchase check (HttpFront's /iap), set by Server.Start to the port the HTTP front listens on.
		public string VerifyInAppUrl;
		public string HeadLine = "Chào mừng bạn đến với game bài!";
		public string Currency = "Xu";
		public bool CashOut = true;
		public List<GameTime> GameTimes = new List<GameTime> { new GameTime(17, 30, 5, 10), new GameTime(10, 30, 5, 10), new GameTime(18, 40, 5, 15) };
		public string Games = "1,2,7,8,13,17";
		public string HelpUrl = "http://127.0.0.1/help";
		public string PolicyUrl = "http://127.0.0.1/policy";
		public string HotLine = "1900 6868";
		public string DownUrl = "http://127.0.0.1/down";
		public bool ForceUpdate = false;
		public bool HasUpdate = false;

		public int[] GameIds { get { return Games.Split(',').Where(g => g.Trim().Length > 0).Select(g => int.Parse(g.Trim())).ToArray(); } }

		public GameTime TimeOf(int gameId) { return GameTimes.FirstOrDefault(t => t.GameId == gameId); }

		public JObject ToReply() {
			return new JObject {
				["mid"] = Mid.LOAD_CONFIG, ["code"] = 1,
				["verifyInAppUrl"] = VerifyInAppUrl, ["headLine"] = HeadLine, ["currency"] = Currency, ["cashOut"] = CashOut ? "1" : "0",
				["s"] = new JArray(GameTimes.Select(t => new JObject { ["7"] = t.GameId, ["d"] = t.Duration, ["c"] = t.DealerTime, ["e"] = t.EndTime })),
				["update"] = new JObject {
					["games"] = Games, ["helpUrl"] = HelpUrl, ["policyUrl"] = PolicyUrl, ["hotLine"] = HotLine, ["downUrl"] = DownUrl,
					["forceUpdate"] = ForceUpdate ? "1" : "0", ["hasUpdate"] = HasUpdate ? "1" : "0"
				}
			};
		}
	}
}
