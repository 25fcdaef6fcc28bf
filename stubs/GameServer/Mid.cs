// Part of the stand-in game server (stubs/GameServer): message ids, named as in the client's src/MessageID.cs.
namespace GameServer {
	public static class Mid {
		public const int PING = 97;
		public const int GET_CAPCHA = 98;
		public const int LOGIN = 1000;
		public const int INAPP_EXCHANGE_RATE = 1001;
		public const int REGISTER_ACCOUNT = 1115;
		public const int LOAD_CONFIG = 1506;
		public const int DIS_CONNECT_SERVER = 9999;
		public const int MATCH_JOIN = 1105;
		public const int OUT = 1116;
		public const int TAI_XIU_DETAIL_MATCH = 12;
		public const int TAI_XIU_MATCH_INFO = 48;
		public const int TAI_XIU_BET = 100;
		public const int TAI_XIU_GET_POKER = 101;
		public const int TAI_XIU_END_BET = 102;
		public const int TAI_XIU_END_MATCH = 103;
		public const int HISTORY_TAI_XIU = 108;
	}
}
