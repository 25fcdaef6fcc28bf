// Part of the stand-in game server (stubs/GameServer): one player account, kept in memory.
using Newtonsoft.Json.Linq;

namespace GameServer {
	public class Account {
		public int Uid;
		public string Name, Password, OpenId;
		public long Money = 50000;
		public int Level = 1;
		public string Avatar = "1", Email = "", Phone = "", Birthday = "", Sex = "1";
		public bool Admin, Guest;
		public int Unread;
		public long Exp;
		public int Win, Lose;

		public JObject LoginReply() {
			return Reply.Ok(Mid.LOGIN).With("uid", Uid).With("a", Name).With("30", Money).With("level", Level)
				.With("avatar", Avatar).With("email", Email).With("phone", Phone).With("birthday", Birthday)
				.With("sex", Sex).With("unread", Unread).With("admin", Admin);
		}
	}
}
