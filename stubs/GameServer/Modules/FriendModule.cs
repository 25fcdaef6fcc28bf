// Part of the stand-in game server (stubs/GameServer): friends (1203), players to befriend (1208), add and
// remove a friend (1204), and the inbox (1504: the list, or with "id" reads that message, then the list).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer {
	public class FriendModule : IModule {
		public const int ListSize = 10;

		public class Message {
			public int Id;
			public Account To;
			public string Sender, Avatar, Text;
			public bool Read;
		}

		public readonly Dictionary<int, List<int>> Friends = new Dictionary<int, List<int>>();
		public readonly List<Message> Messages = new List<Message>();
		Server server;
		AccountModule accounts;

		public void Register(Server server) {
			this.server = server;
			accounts = server.Module<AccountModule>();
			server.On(Mid.GET_FRIEND_LIST, (s, req) => List(s, Mid.GET_FRIEND_LIST, me => FriendsOf(me).Select(Find)));
			server.On(Mid.FIND_FRIEND, (s, req) => List(s, Mid.FIND_FRIEND, me => accounts.Accounts.Where(a => a != me && !IsFriend(me, a))));
			server.On(Mid.ADD_FRIEND, (s, req) => {
				Account me = AccountModule.Of(s), other = Find((int?)req["dest_uid"] ?? 0);
				if (me == null || other == null || other == me) return Reply.One(Reply.Fail(Mid.ADD_FRIEND, "Không tìm thấy người chơi."));
				bool add = (string)req["1"] == "add";
				FriendsOf(me).Remove(other.Uid);
				if (add) FriendsOf(me).Add(other.Uid);
				return Reply.One(Reply.Notice(Mid.ADD_FRIEND, (add ? "Đã kết bạn với " : "Đã hủy kết bạn với ") + other.Name + "."));
			});
			server.On(Mid.MSG_HISTORY, (s, req) => {
				Account me = AccountModule.Of(s);
				Message read = Messages.FirstOrDefault(m => m.To == me && m.Id == (int?)req["id"]);
				if (read != null && !read.Read) {
					read.Read = true;
					me.Unread--;
				}
				return Reply.One(Reply.Ok(Mid.MSG_HISTORY).With("list", new JArray(Messages.Where(m => m.To == me).Reverse().Take(ListSize)
					.Select(m => new JObject { ["id"] = m.Id, ["sender"] = m.Sender, ["avatar"] = m.Avatar, ["msg"] = m.Text, ["read"] = m.Read }))));
			});
		}

		public bool IsFriend(Account me, Account other) { return FriendsOf(me).Contains(other.Uid); }

		// Puts a message in the player's inbox, unread.
		public Message Send(Account to, string sender, string text) {
			lock (server.Sync) {
				Message m = new Message { Id = Messages.Count + 1, To = to, Sender = sender, Avatar = "1", Text = text };
				Messages.Add(m);
				to.Unread++;
				return m;
			}
		}

		List<int> FriendsOf(Account a) {
			List<int> list;
			if (!Friends.TryGetValue(a.Uid, out list)) Friends[a.Uid] = list = new List<int>();
			return list;
		}

		Account Find(int uid) { return server.Module<TableModule>().FindAccount(uid); }

		IEnumerable<JObject> List(Session s, int mid, System.Func<Account, IEnumerable<Account>> players) {
			Account me = AccountModule.Of(s);
			if (me == null) return Reply.One(Reply.Fail(mid, "Bạn chưa đăng nhập."));
			var online = new HashSet<object>(server.Sessions.Select(x => x.Account));
			return Reply.One(Reply.Ok(mid).With("list", new JArray(players(me).Take(ListSize)
				.Select(a => ProfileModule.Player(a).With("online", online.Contains(a) ? 1 : 0)))));
		}
	}
}
