/// <summary>
/// Codes here are not unique across groups: the same number can mean different things, so a value
/// only has meaning together with the group or handler that reads it.
/// </summary>
public class MessageID
{
    /**
     * Lay danh sach bang so sanh
     */

    public const int TOP_MONEY = 1; //Bang so sanh kim cuong
    public const int TOP_LEVEL = 2; //Bang so sanh level
    public const int CASH_OUT_CARD = 1;//Cash out dang tien mat (mua the)
    public const int CASH_OUT_ITEM = 2;//Cash out dang vat pham (kem theo miro)
    /// <summary>
    /// Game type codes; GAME_XOC_DIA (17) equals GET_LIST_ROOM and GAME_TAI_XIU (18) equals
    /// ARENA_JOIN, so keep them out of message dispatch.
    /// </summary>
    public const int GAME_TLMN_DL = 7;
    public const int GAME_TLMN = 8;
    public const int GAME_XOC_DIA = 17;
    public const int GAME_BAU_CUA = 10;
    public const int GAME_LIENG = 13;
    public const int GAME_PHOM = 4;
    public const int GAME_XITO = 2;
    public const int GAME_3_CAY = 1;
    public const int GAME_MAU_BINH = 14;
    public const int GAME_SAM = 12;
    public const int GAME_POKER = 3;
    public const int GAME_TAI_XIU = 18;

    /**
     * Dang ky tai khoan
     */
    public const int REGISTER_ACCOUNT = 1115;

    public const int REGISTER_ACCOUNT_NEW = 2;

    public const int XIN_CAI = 1140;
    public const int BAN_CUA = 1141;
    public const int DEALER_ACTION = 1143;
    public const int CHAN_LE_THUA = 1142;
    /**
     * Tim ban bet
     */
    public const int FIND_FRIEND = 1208;
    /**
     * Gui loi moi choi game
     */
    public const int MATCH_INVITED = 1101;
    /**
     * Lay ra danh sach ban trong loi moi von gui
     */
    public const int LIST_INVITED_PLAY = 1310;
    public const int MATCH_REPLY = 1102;

    public const int MSG_HISTORY = 1504;
    /**
     * Danh dau luot danh (danh bai xong chuyen luot)
     */
    public const int MATCH_TURN = 1104;

    /// <summary>
    /// The *_NEW codes (95, 94, 96) sit beside older four-digit codes for the same actions; both
    /// stay defined, so changing one leaves the other in use.
    /// </summary>
    public const int MATCH_TURN_NEW = 95;
    /**
     * BOC BAI
     */
    public const int PHOM_BOC_BAI = 93;

    /// <summary>
    /// PHOM_AN_BAI (92) and PHOM_HA_BAI (91) share values with EVENT_NEWS and EVENT_DETAIL.
    /// </summary>
    public const int PHOM_AN_BAI = 92;

    public const int PHOM_HA_BAI = 91;

    public const int PHOM_GUI_BAI = 90;

    public const int PHOM_U = 89;

    public const int TAI_XIU_BET = 100;

    public const int ENTER_ZONE = 104;
    public const int ROOM_CHAT = 105;

    public const int MATCH_STARTED = 1109;

    public const int MATCH_READY = 1110;
    public const int MATCH_ALLREADY = 1111;
    /**
     * Ban bai
     */
    public const int GET_POKER = 1112;

    public const int GET_POKER_NEW = 94;

    public const int MATCH_RESTART = 1113;

    /**
     * Ket thuc van dau
     */
    public const int MATCH_END = 1114;
    /**
     * Bo choi
     */
    public const int OUT = 1116;

    /**
     * Kick nguoi ra khoi ban
     */
    public const int KICK_OUT = 1117;
    /**
     * Cho cho tham gia
     */
    public const int WAITING_ACCEPT = 1118;

    /**
     *Dong cho tham gia
     */
    public const int ACCEPT_JOINT = 1119;

    /**
     * Tim chu phong
     */
    public const int FIND_ROOM_OWNER = 1121;

    public const int ADD_FRIEND_BY_NAME = 1122;
    /**
     *Lay lich su bau cua
     */
    public const int BAUCUA_HISTORY = 1144;
    /**
     * Gui gop y
     */
    public const int SUGGESTION = 1124;

    public const int MATCH_SETTING = 1150;
    /**
     * init new round
     */
    public const int POKER_NEW_ROUND = 2003;

    public const int POKER_MATCH_END = 112;

    public const int BACAY_CHANGE_DEALER = 2002;
    /**
     * Boc bai phom
     */
    public const int BOC_PHOM = 1125;
    /**
     * An bai phom
     */
    public const int AN_PHOM = 1126;
    /**
     * Ha bai phom
     */
    public const int HA_PHOM = 1127;
    /**
     * Gui bai phom
     */
    public const int GUI_PHOM = 1128;
    /**
     *Sever thong bao het thoi gian danh
     */
    public const int MATCH_TIMEOUT = 1129;
    /**
     * Dang ky PushKey voi Apple Service
     */
    public const int REGISTER_PUSH_TOKEN = 2101;
    /**
     *danh sach ban dang choi
     */
    public const int GET_PLAYING_LIST = 1200;
    /**
     *Lay danh sach ban cho
     */
    public const int GET_WAITING_LIST = 1201;
    /**
     *Danh sach avatar cần mua
     */
    public const int GET_AVATAR_LIST = 1202;
    /**
     *Lay danh sach ban be
     */
    public const int GET_FRIEND_LIST = 1203;
    /// <summary>
    /// Same value as GET_FRIEND_LIST (1203); a switch on message id cannot hold both as separate
    /// cases.
    /// </summary>
    public const int CLAN_GET_FRIEND_INVITE = 1203;

    public const int ADD_FRIEND = 1204;

    public const int REMOVE_FRIEND = 1205;

    public const int TRANSFER_CASH = 1206;

    public const int GET_MOST_PLAYING = 1209;

    public const int GET_ROOM_MONEY = 1211;

    public const int GET_FREE_FRIEND_LIST = 1212;


    public const int JOIN_PLAYER = 1213;

    public const int ACCEPT_JOIN_PLAYER = 1214;


    public const int MATCH_PEACE = 1215;

    public const int MATCH_PEACE_ACCEPT = 1216;

    public const int MATCH_LOST = 1217;


    /**
     * Chat rieng
     */
    public const int CHAT_PRIVATE = 1301;

    public const int CHAT = 1300;
    /**
     *  Mua avatar
     */
    public const int BUY_AVATAR = 1400;

    /**
     * Mua level
     */
    public const int BUY_LEVEL = 1401;


    public const int CHARGE_CARD = 1601;

    public const int POST_LIST = 1500;
    public const int POST_DETAIL = 1501;
    public const int POST_NEW = 1502;
    public const int COMMENT_POST = 1503;
    public const int GET_GIFT_CODE = 109;
    /// <summary>
    /// Same value as MSG_HISTORY (1504).
    /// </summary>
    public const int OFFLINE_MESSAGE = 1504;
    public const int LOGOUT = 1505;
    public const int CLAN = 1700;


    /**
     * card type
     */
    public const int CARD_HORIZONTAL = 1;
    public const int CARD_VERTICAL = 2;

    /**
     * XI-to
     */

    public const int XI_TO_MAU_THAU = 52;
    public const int XI_TO_DOI = 53;
    public const int XI_TO_THU = 54;
    public const int XI_TO_SAM_CO = 55;
    public const int XI_TO_SANH = 56;
    public const int XI_TO_THUNG = 57;
    public const int XI_TO_CU_LU = 58;
    public const int XI_TO_TU_QUY = 59;
    public const int XI_TO_THUNG_PHA_SANH = 60;

    public const int LOGIN = 1000;
    public const int GET_CAPCHA = 98;
    public const int LOAD_CONFIG = 1506;

    public const int INAPP_EXCHANGE_RATE = 1001;
    public const int ADD_MONEY = 1002;
    public const int UPDATE_USER_INFO = 1123;
    public const int GET_USER_INFO = 1210;
    public const int GET_RICHESTS = 1207;
    public const int SM_GET_TOP_WEEK = GET_RICHESTS; //top list (TopController)
    public const int SM_GET_PROFILE = GET_USER_INFO;
    public const int EVENT_NEWS = 92;
    public const int EVENT_DETAIL = 91;
    public const int MATCH_NEW = 1100;
    public const int MATCH_CANCEL = 1103;
    public const int MATCH_JOIN = 1105;
    public const int MATCH_JOIN_NEW = 96;
    public const int MATCH_JOINED = 1106;
    /// <summary>
    /// PING and PING2 are both 97; either name sends the same code.
    /// </summary>
    public const int PING = 97;
    public const int PING2 = 97;
    public const int GET_NOTIFY_EVENT = 85;
    public const int LIST_CASH_OUT = 1800;
    public const int ITEM_CASH_OUT = 1801;

    public const int FREE_COINS = 82;
    public const int SPIN = 81;
    public const int SPIN_ACTION = 80;

    /// <summary>
    /// Codes 1 to 10 reuse the values of game types and ranking types, so they are read only within
    /// their own context.
    /// </summary>
    public const int FIRE = 1;
    public const int FISH_SHOT = 2;
    public const int CHANGE_GUN = 3;
    public const int MATCH_INFO = 4;
    public const int GET_NEXT_MAP = 5;
    public const int GET_TIME_SERVER = 6;
    public const int USER_KICK_OUT = 7;
    public const int LEVEL_UP = 8;

    public const int RE_JOIN_MATCH = 9;
    public const int PLAYER_INFO_POS = 10;

    public const int GET_SPIN_COUNT = 1811;
    public const int GIFT_CODE = 13;
    public const int SyncFacebook = 14;
    public const int GetFacebookGift = 15;

    public const int MATCH_START = 1108;

    public const int GET_NOTIFY = 1611;
    /// <summary>
    /// Used for the local disconnect case, outside the range of the other codes.
    /// </summary>
    public const int DIS_CONNECT_SERVER = 9999;

    //  TAI XIU
    public const int TAI_XIU_GET_POKER = 101;
    public const int TAI_XIU_END_BET = 102;
    public const int TAI_XIU_END_MATCH = 103;
    public const int TOP_USER_IN_GAME = 106;
    public const int HISTORY_TAI_XIU = 108;
    public const int TOP_USER = 110;
    public const int GET_GAME_EVENT = 111;
    public const int MONEY_NOTIFICATION = 99;
    public const int GET_LIST_ROOM = 17;
    public const int ARENA_JOIN = 18;
    public const int ARENA_START_COUNTER = 20;
    public const int ARENA_RE_JOIN = 21;
    public const int ARENA_MATCH_END = 22;
    public const int ARENA_MATCH_FREE = 23;

    /// <summary>
    /// Chat type values sent with a chat message, separate from the CHAT (1300) and CHAT_PRIVATE
    /// (1301) message ids.
    /// </summary>
    public const int CHAT_TYPE_PRIVATE = 2;
    public const int CHAT_TYPE_CHANNEL = 3;
    public const int CHAT_TYPE_ROOM = 1;

    public const int FREE_COIN = 1810;
    public const int NOTIFI_CASH_OUT = 33;

    public const int GET_LIST_ADMIN_ROOM = 30;
    public const int GET_DETAIL_MATCH_ADMIN = 31;
    public const int CANCEL_MATCH_ADMIN = 32;

    public const int TAI_XIU_MATCH_INFO = 48;
    public const int TAI_XIU_DETAIL_MATCH = 12;
}
