// Part of the stand-in game server (stubs/GameServer): the top list (1207 over HTTP, by money or by level),
// a player's profile (1210), and the password change and profile edit (1123).
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer {
	public class ProfileModule : IModule {
		public const int TopSize = 10;
		Server server;

		public void Register(Server server) {
			this.server = server;
			AccountModule accounts = server.Module<AccountModule>();
			server.OnHttp(Mid.GET_RICHESTS, args => {
				string type;
				args.TryGetValue("a", out type);
				var order = type == "2" ? accounts.Accounts.OrderByDescending(a => a.Level).ThenByDescending(a => a.Money)
					: accounts.Accounts.OrderByDescending(a => a.Money).ThenByDescending(a => a.Level);
				return Reply.Ok(Mid.GET_RICHESTS).With("list", new JArray(order.Take(TopSize).Select((a, i) => Player(a).With("rank", i + 1))));
			});
			server.On(Mid.GET_USER_INFO, (s, req) => {
				Account me = AccountModule.Of(s), a = server.Module<TableModule>().FindAccount((int?)req["uid"] ?? 0);
				if (me == null || a == null) return Reply.One(Reply.Fail(Mid.GET_USER_INFO, "Không tìm thấy người chơi."));
				return Reply.One(Player(a).With("mid", Mid.GET_USER_INFO).With("code", Reply.OK).With("exp", a.Exp).With("win", a.Win).With("lose", a.Lose)
					.With("birthday", a.Birthday).With("phone", a.Phone).With("email", a.Email).With("sex", a.Sex)
					.With("friend", server.Module<FriendModule>().IsFriend(me, a) ? 1 : 0));
			});
			// One mid for both: a request with "password" changes the password, any other edits the profile
			// (an empty field keeps its value).
			server.On(Mid.UPDATE_USER_INFO, (s, req) => {
				Account me = AccountModule.Of(s);
				if (me == null) return Reply.One(Reply.Fail(Mid.UPDATE_USER_INFO, "Bạn chưa đăng nhập."));
				if (req["password"] != null) {
					if (me.Password == null || me.Password != (string)req["password"])
						return Reply.One(Reply.Fail(Mid.UPDATE_USER_INFO, "Mật khẩu cũ không đúng."));
					me.Password = (string)req["new_password"];
					return Reply.One(Reply.Ok(Mid.UPDATE_USER_INFO).With("msg", "Đổi mật khẩu thành công."));
				}
				me.Email = Keep(me.Email, req["email"]);
				me.Phone = Keep(me.Phone, req["mobile"]);
				me.Birthday = Keep(me.Birthday, req["birthday"]);
				me.Sex = Keep(me.Sex, req["sex"]);
				return Reply.One(Reply.Ok(Mid.UPDATE_USER_INFO).With("msg", "Cập nhật thông tin thành công."));
			});
		}

		static string Keep(string old, JToken value) {
			string v = (string)value;
			return string.IsNullOrEmpty(v) ? old : v;
		}

		// A player as the lists show it, with the keys of the login reply.
		public static JObject Player(Account a) {
			return new JObject { ["uid"] = a.Uid, ["a"] = a.Name, ["30"] = a.Money, ["level"] = a.Level, ["avatar"] = a.Avatar };
		}
	}
}
