using System;
using System.Text;

/// <summary>
/// Builds the request objects the client sends: each has "mid" and the fields of that request.
/// </summary>
public class RequestDataModel {

	static JSONObject NewRequest(int mid)
	{
		JSONObject data = new JSONObject (JSONObject.Type.OBJECT);
		data.AddField ("mid", mid);
		return data;
	}

	/// <summary>
	/// Query string of an HTTP request: each field as key=value, url-encoded.
	/// </summary>
	public static string GetStringHttpRequest(JSONObject form)
	{
		StringBuilder query = new StringBuilder ();
		for (int i = 0; i < form.keys.Count; i++) {
			JSONObject value = form.list [i];
			string text = value.IsString ? value.str : value.ToString ();
			if (i > 0) {
				query.Append ("&");
			}
			query.Append (Uri.EscapeDataString (form.keys [i])).Append ("=").Append (Uri.EscapeDataString (text));
		}
		return query.ToString ();
	}

	public static JSONObject GetConfig()
	{
		JSONObject data = NewRequest (MessageID.LOAD_CONFIG);
		data.AddField ("p", BaseGameController.appConfig.PartnerID);
		data.AddField ("d", BaseGameController.appConfig.Version);
		return data;
	}

	public static JSONObject PingToServer()
	{
		return NewRequest (MessageID.PING);
	}

	public static JSONObject GetCapCha()
	{
		return NewRequest (MessageID.GET_CAPCHA);
	}

	static JSONObject LoginRequest(int mid, string userName, string pass)
	{
		JSONObject data = NewRequest (mid);
		data.AddField ("a", userName);
		data.AddField ("c", pass);
		data.AddField ("b", BaseGameController.appConfig.PartnerID);
		data.AddField ("d", BaseGameController.appConfig.Version);
		data.AddField ("e", BaseGameController.appConfig.ClientType);
		return data;
	}

	public static JSONObject loginData(string userName, string pass)
	{
		return LoginRequest (MessageID.LOGIN, userName, pass);
	}

	public static JSONObject RegisterAccount(string userName, string pass)
	{
		return LoginRequest (MessageID.REGISTER_ACCOUNT, userName, pass);
	}

	public static JSONObject QuickPlayLogin(string userName, string pass, bool quickPlay)
	{
		JSONObject data = LoginRequest (MessageID.LOGIN, userName, pass);
		data.AddField ("q", quickPlay);
		return data;
	}

	public static JSONObject loginWithOpenID(string openID, string fullName)
	{
		JSONObject data = LoginRequest (MessageID.LOGIN, fullName, string.Empty);
		data.AddField ("o", openID);
		return data;
	}

	public static JSONObject GetShopList()
	{
		JSONObject data = NewRequest (MessageID.INAPP_EXCHANGE_RATE);
		data.AddField ("uid", BaseGameController.myPlayer.Uid);
		return data;
	}

	public static JSONObject ChargeCard(int cardType, string serial, string pin)
	{
		JSONObject data = NewRequest (MessageID.CHARGE_CARD);
		data.AddField ("t", cardType);
		data.AddField ("serial", serial);
		data.AddField ("pin", pin);
		return data;
	}

	public static JSONObject GetListCashOut()
	{
		return NewRequest (MessageID.LIST_CASH_OUT);
	}

	public static JSONObject CashOutItem(int id)
	{
		JSONObject data = NewRequest (MessageID.ITEM_CASH_OUT);
		data.AddField ("id", id);
		return data;
	}

	public static JSONObject GetEventNews()
	{
		return NewRequest (MessageID.EVENT_NEWS);
	}

	public static JSONObject GetProfile(int uid)
	{
		JSONObject data = NewRequest (MessageID.GET_USER_INFO);
		data.AddField ("uid", uid);
		return data;
	}

	public static JSONObject GetWaitingList(int roomType, int gameID)
	{
		JSONObject data = NewRequest (MessageID.GET_WAITING_LIST);
		data.AddField ("t", roomType);
		data.AddField ("v", gameID);
		return data;
	}

	static JSONObject JoinRequest(int mid, bool quick, string matchID, int gameID)
	{
		JSONObject data = NewRequest (mid);
		data.AddField ("quick", quick);
		data.AddField ("match_id", matchID);
		data.AddField ("v", gameID);
		return data;
	}

	public static JSONObject JoinGame(bool quick, string matchID, int gameID)
	{
		return JoinRequest (MessageID.MATCH_JOIN, quick, matchID, gameID);
	}

	public static JSONObject NewJoinGame(bool quick, string matchID, int gameID)
	{
		return JoinRequest (MessageID.MATCH_JOIN_NEW, quick, matchID, gameID);
	}

	public static JSONObject QuickPlayGame(bool quick, string matchID, int gameID)
	{
		return JoinRequest (MessageID.MATCH_NEW, quick, matchID, gameID);
	}

	public static JSONObject JoinGameInvited(bool quick, string matchID, int gameID, bool invited)
	{
		JSONObject data = JoinGame (quick, matchID, gameID);
		data.AddField ("invited", invited);
		return data;
	}

	public static JSONObject JoinGamePhomInvited(bool quick, string matchID, int gameID, bool invited)
	{
		JSONObject data = NewJoinGame (quick, matchID, gameID);
		data.AddField ("invited", invited);
		return data;
	}

	public static JSONObject JoinGameTaiXiu(bool quick, string matchID, int gameID, string password)
	{
		JSONObject data = JoinGame (quick, matchID, gameID);
		data.AddField ("pw", password);
		return data;
	}

	static JSONObject MatchRequest(int mid, string matchID)
	{
		JSONObject data = NewRequest (mid);
		data.AddField ("match_id", matchID);
		return data;
	}

	public static JSONObject ReadyAction(string matchID)
	{
		return MatchRequest (MessageID.MATCH_READY, matchID);
	}

	public static JSONObject StartMatchAction(string matchID)
	{
		return MatchRequest (MessageID.MATCH_START, matchID);
	}

	public static JSONObject QuitMatch(string matchID)
	{
		return MatchRequest (MessageID.OUT, matchID);
	}

	public static JSONObject GetOnHandCardPlayer(string matchID)
	{
		return MatchRequest (MessageID.GET_POKER, matchID);
	}

	public static JSONObject PlayerPlayCard(string matchID, string cards, bool skip)
	{
		JSONObject data = MatchRequest (MessageID.MATCH_TURN, matchID);
		data.AddField ("cards", cards);
		data.AddField ("skip", skip);
		return data;
	}

	public static JSONObject XiToCallAction(long money, string matchID, bool fold)
	{
		JSONObject data = MatchRequest (MessageID.MATCH_TURN, matchID);
		data.AddField ("money", money);
		data.AddField ("fold", fold);
		return data;
	}

	public static JSONObject OpenXiToCard(string cards, string matchID)
	{
		JSONObject data = MatchRequest (MessageID.MATCH_TURN, matchID);
		data.AddField ("open", cards);
		return data;
	}

	public static JSONObject UserChat(string matchID, string message)
	{
		JSONObject data = MatchRequest (MessageID.CHAT, matchID);
		data.AddField ("msg", message);
		return data;
	}

	public static JSONObject GetListInvitedPlayer(int tab)
	{
		JSONObject data = NewRequest (MessageID.LIST_INVITED_PLAY);
		data.AddField ("t", tab);
		return data;
	}

	public static JSONObject InvitedPlayer(string userName, string matchID)
	{
		JSONObject data = MatchRequest (MessageID.MATCH_INVITED, matchID);
		data.AddField ("a", userName);
		return data;
	}

	public static JSONObject GetListRoomAdmin(int gameID)
	{
		JSONObject data = NewRequest (MessageID.GET_LIST_ADMIN_ROOM);
		data.AddField ("uid", BaseGameController.myPlayer.Uid);
		data.AddField ("v", gameID);
		return data;
	}

	public static JSONObject GetDetailMatchAdmin(string matchID, int gameID)
	{
		JSONObject data = GetListRoomAdmin (gameID);
		data.SetField ("mid", MessageID.GET_DETAIL_MATCH_ADMIN);
		data.AddField ("match_id", matchID);
		return data;
	}

	public static JSONObject CancelMatch(string matchID, int gameID)
	{
		JSONObject data = GetListRoomAdmin (gameID);
		data.SetField ("mid", MessageID.CANCEL_MATCH_ADMIN);
		data.AddField ("match_id", matchID);
		return data;
	}

	public static JSONObject TaiXiuMatchInfo(string matchID)
	{
		return MatchRequest (MessageID.TAI_XIU_MATCH_INFO, matchID);
	}

	public static JSONObject TaiXiuBetAction(string matchID, long money)
	{
		JSONObject data = MatchRequest (MessageID.TAI_XIU_BET, matchID);
		data.AddField ("money", money);
		return data;
	}

	public static JSONObject TaiXiuQuitMatch(string matchID)
	{
		return QuitMatch (matchID);
	}

	public static JSONObject TaiXiuGetDetail()
	{
		return NewRequest (MessageID.TAI_XIU_DETAIL_MATCH);
	}

	public static JSONObject TaiXiuHistory(string matchID)
	{
		return MatchRequest (MessageID.HISTORY_TAI_XIU, matchID);
	}

	public static JSONObject GetNumberSpin()
	{
		return NewRequest (MessageID.GET_SPIN_COUNT);
	}

	public static JSONObject GetFreeCoinSpin(double coins)
	{
		JSONObject data = NewRequest (MessageID.FREE_COIN);
		data.AddField ("money", (long)coins);
		return data;
	}

	public static JSONObject ReadMsgInbox(int msgID)
	{
		JSONObject data = NewRequest (MessageID.MSG_HISTORY);
		data.AddField ("id", msgID);
		return data;
	}

	public static JSONObject GetFriendList()
	{
		return NewRequest (MessageID.GET_FRIEND_LIST);
	}

	public static JSONObject FindFriend()
	{
		return NewRequest (MessageID.FIND_FRIEND);
	}

	public static JSONObject GetMsgInbox()
	{
		return NewRequest (MessageID.MSG_HISTORY);
	}
}
