// Part of the stand-in game server (stubs/GameServer): accounts, captcha codes and the login reply
// (register, login by name and password, guest accounts for quick play, accounts by open ID).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer {
	public class AccountModule : IModule {
		public readonly List<Account> Accounts = new List<Account>();
		readonly Random random = new Random();
		Server server;

		public void Register(Server server) {
			this.server = server;
			Add("admin", "admin123").Admin = true;
			server.On(Mid.GET_CAPCHA, (s, req) => {
				string code = random.Next(1000, 10000).ToString();
				s.Items["captcha"] = code;
				return Reply.One(Reply.Ok(Mid.GET_CAPCHA).With("a", code));
			});
			server.On(Mid.REGISTER_ACCOUNT, (s, req) => {
				string name = (string)req["a"], pass = (string)req["c"];
				if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(pass))
					return Reply.One(Reply.Fail(Mid.LOGIN, "Tên đăng nhập và mật khẩu không được để trống."));
				if (Find(name) != null)
					return Reply.One(Reply.Fail(Mid.LOGIN, "Tên đăng nhập đã tồn tại."));
				return LogIn(s, Add(name, pass));
			});
			server.On(Mid.LOGIN, (s, req) => {
				Account account;
				if (req["o"] != null) {
					string openId = (string)req["o"];
					account = Accounts.FirstOrDefault(a => a.OpenId == openId);
					if (account == null) {
						account = Add("fb" + openId, null);
						account.OpenId = openId;
					}
				} else if (req["q"] != null && (bool)req["q"]) {
					account = Add("Guest" + (Accounts.Count + 1), null);
					account.Guest = true;
				} else {
					account = Find((string)req["a"]);
					if (account == null || account.Password == null || account.Password != (string)req["c"])
						return Reply.One(Reply.Fail(Mid.LOGIN, "Tên đăng nhập hoặc mật khẩu không đúng."));
				}
				return LogIn(s, account);
			});
		}

		public Account Find(string name) {
			return Accounts.FirstOrDefault(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));
		}

		public Account Add(string name, string pass) {
			Account account = new Account { Uid = 1000 + Accounts.Count + 1, Name = name, Password = pass };
			Accounts.Add(account);
			return account;
		}

		public static Account Of(Session s) { return s.Account as Account; }

		IEnumerable<JObject> LogIn(Session s, Account account) {
			s.Account = account;
			s.UserName = account.Name;
			return Reply.One(account.LoginReply());
		}
	}
}
