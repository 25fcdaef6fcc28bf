// Part of the stand-in game server (stubs/GameServer): message ids, named as in the client's src/MessageID.cs.
namespace GameServer {
	public static class Mid {
		public const int PING = 97;
		public const int GET_CAPCHA = 98;
		public const int LOGIN = 1000;
		public const int INAPP_EXCHANGE_RATE = 1001;
		public const int REGISTER_ACCOUNT = 1115;
		public const int LOAD_CONFIG = 1506;
		public const int ADD_MONEY = 1002;
		public const int CHARGE_CARD = 1601;
		public const int LIST_CASH_OUT = 1800;
		public const int ITEM_CASH_OUT = 1801;
		public const int NOTIFI_CASH_OUT = 33;
		public const int EVENT_NEWS = 92;
		public const int DIS_CONNECT_SERVER = 9999;
		public const int GET_LIST_ADMIN_ROOM = 30;
		public const int GET_DETAIL_MATCH_ADMIN = 31;
		public const int CANCEL_MATCH_ADMIN = 32;
		public const int MATCH_JOIN_NEW = 96;
		public const int MATCH_NEW = 1100;
		public const int MATCH_INVITED = 1101;
		public const int MATCH_JOIN = 1105;
		public const int GET_WAITING_LIST = 1201;
		public const int UPDATE_USER_INFO = 1123;
		public const int GET_FRIEND_LIST = 1203;
		public const int ADD_FRIEND = 1204;
		public const int GET_RICHESTS = 1207;
		public const int FIND_FRIEND = 1208;
		public const int GET_USER_INFO = 1210;
		public const int MSG_HISTORY = 1504;
		public const int FREE_COIN = 1810;
		public const int GET_SPIN_COUNT = 1811;
		public const int OUT = 1116;
		public const int TAI_XIU_DETAIL_MATCH = 12;
		public const int TAI_XIU_MATCH_INFO = 48;
		public const int TAI_XIU_BET = 100;
		public const int TAI_XIU_GET_POKER = 101;
		public const int TAI_XIU_END_BET = 102;
		public const int TAI_XIU_END_MATCH = 103;
		public const int HISTORY_TAI_XIU = 108;
		public const int MATCH_CANCEL = 1103;
		public const int MATCH_TURN = 1104;
		public const int MATCH_JOINED = 1106;
		public const int MATCH_START = 1108;
		public const int MATCH_READY = 1110;
		public const int GET_POKER = 1112;
		public const int MATCH_END = 1114;
		public const int KICK_OUT = 1117;
		public const int CHAT = 1300;
		public const int LIST_INVITED_PLAY = 1310;
		public const int POKER_NEW_ROUND = 2003;
		public const int POKER_MATCH_END = 112;
		public const int BACAY_CHANGE_DEALER = 2002;
	}
}
