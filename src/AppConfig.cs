/*
 * Holds connection constants and the player's local settings, and turns the server's config reply
 * into game timing data and a GameConFig. SaveAppConfig writes settings to PlayerPrefs, and
 * GetAppConfig reads them back under the same keys, filling in defaults for keys not yet stored.
 * PasterDataConfig pushes per-game timing entries into GlobalData and builds a fresh gameConFig,
 * which checkGameID then reads, so that parse has to run before checkGameID. GetCapacityGame is a
 * fixed lookup from game id to seat count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Security.Cryptography;
using System.Text;

public class AppConfig {
	public const float PING_INTER_VAL = 15; //15 gi√¢y
	public const string WEB_SOCKET_SERVER = "ws://gameserver.example:8181/websocket";
	public const string ANDROID_PACKAGE = "com.danhbai.tienlenmiennam";
	public const int GENERATION = 2;
	public static string SERVER_IP = "gameserver.example";
	public static int SERVER_PORT = 6668;
	public static string SERVER_URL_HTTP = "http://gameserver.example:8181/webhandler?";


	[SerializeField]	public bool BackGroundSound;
	[SerializeField]	public bool InGameSound;
	[SerializeField]	public bool Invited;
	[SerializeField]	public string devicetoken;
	[SerializeField]	public int serverDay;
	[SerializeField]	public GameConFig gameConFig;
	[SerializeField]	public string SaveUserName;
	[SerializeField]	public string SavePass;
	[SerializeField]	public int PartnerID = 9;
	[SerializeField]	public int gameID;
	[SerializeField]	public int ClientType = 1;
	[SerializeField]	public bool Vibrate = true;
	[SerializeField]	public string Version = "1.0";
	[SerializeField]	public bool internetConnect = true;
	[SerializeField]	public string welcomeText = string.Empty;
	[SerializeField]	public bool kickOut = false;
	[SerializeField]	public bool MsgTab = false;
	[SerializeField]	public int LastChanelLogin;
	public string CapCha = null;
	public bool FirstAppRunning = false;
    public bool AppStart = false;
	public bool admin;
	public bool TaiXiuPopup = false;
	/// <summary>
	/// Booleans are stored as 0 or 1 ints, and Vibrate goes under the key AppVibrate. The device
	/// token is written only by saveDevicetoken. SavePass must not be null, since
	/// Encoding.UTF8.GetBytes throws on a null string.
	/// </summary>
	public void SaveAppConfig(){
		PlayerPrefs.SetInt("BackGroundSound",Convert.ToInt32 (BackGroundSound));
		PlayerPrefs.SetInt("InGameSound",Convert.ToInt32 (InGameSound));
		PlayerPrefs.SetInt("AppVibrate",Convert.ToInt32 (Vibrate));
		PlayerPrefs.SetInt("ServerDay",serverDay);
		PlayerPrefs.SetString("SaveUserName",SaveUserName);
		// The password is kept protected for this user, never as plain text.
		PlayerPrefs.SetString("SavePass",Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(SavePass), null, DataProtectionScope.CurrentUser)));
		PlayerPrefs.SetInt("FirstAppRunning",Convert.ToInt32(FirstAppRunning));
		PlayerPrefs.SetInt("LastChanelLogin",LastChanelLogin);
	}
	public void saveDevicetoken(){
		PlayerPrefs.SetString ("Devicetoken",devicetoken);
	}
	/// <summary>
	/// ClientType is reset to 1 and Invited is set to true whatever is stored. When the sound,
	/// vibration or FirstAppRunning key is missing, the value defaults to true and is written back
	/// at once. Other missing keys get an empty string or 0 and are not written.
	/// </summary>
	public void GetAppConfig(){
        ClientType = 1;
		if (PlayerPrefs.HasKey ("SaveUserName")) {
			SaveUserName = PlayerPrefs.GetString ("SaveUserName");
		} else{
			SaveUserName = string.Empty;
		}
		if (PlayerPrefs.HasKey ("SavePass")) {
			SavePass = PlayerPrefs.GetString ("SavePass");
			try {
				SavePass = Encoding.UTF8.GetString (ProtectedData.Unprotect (Convert.FromBase64String (SavePass), null, DataProtectionScope.CurrentUser));
			} catch (Exception) {
				// A password saved before it was protected is read as it stands.
			}
		}else{
			SavePass = string.Empty;
		}
		if (PlayerPrefs.HasKey ("ServerDay")) {
			serverDay = PlayerPrefs.GetInt ("ServerDay");
		} else {
			serverDay = 0;
		}
		if (PlayerPrefs.HasKey ("Devicetoken")) {
			devicetoken = PlayerPrefs.GetString ("Devicetoken");
		} else {
			devicetoken = string.Empty;
		}
		if (PlayerPrefs.HasKey ("BackGroundSound")) {
			// Any nonzero stored int reads as true, matching the 0 or 1 that SaveAppConfig writes.
			BackGroundSound = PlayerPrefs.GetInt ("BackGroundSound") == 0 ? false : true;
		} else {
			BackGroundSound = true;
			PlayerPrefs.SetInt ("BackGroundSound",Convert.ToInt32(BackGroundSound));
		}
		if (PlayerPrefs.HasKey ("InGameSound")) {
			InGameSound = PlayerPrefs.GetInt ("InGameSound") == 0 ? false : true;
		} else {
			InGameSound = true;
			PlayerPrefs.SetInt ("InGameSound", Convert.ToInt32 (InGameSound));
		}
		Invited = true;
		if (PlayerPrefs.HasKey ("AppVibrate")) {
			Vibrate = PlayerPrefs.GetInt ("AppVibrate") == 0 ? false : true;
		} else {
			Vibrate = true;
			PlayerPrefs.SetInt ("AppVibrate", Convert.ToInt32 (Vibrate));
		}
		if (PlayerPrefs.HasKey ("FirstAppRunning")) {
			FirstAppRunning = PlayerPrefs.GetInt ("FirstAppRunning") == 0 ? false : true;
		} else {
			FirstAppRunning = true;
			PlayerPrefs.SetInt ("FirstAppRunning", Convert.ToInt32 (FirstAppRunning));
		}

		if (PlayerPrefs.HasKey ("LastChanelLogin")) {
			LastChanelLogin = PlayerPrefs.GetInt ("LastChanelLogin");
		} else {
			LastChanelLogin = 0;
		}
	}
	/// <summary>
	/// Each entry of the s list carries a game id under key 7. Ids 17, 10 and 18 go to their timing
	/// objects in GlobalData, and entries with other ids or without key 7 are skipped. short.Parse
	/// throws FormatException on a non-numeric id.
	/// </summary>
	public void PasterDataConfig(IDictionary response){

		if (response ["s"] != null) {
			IList listGameTimeOffSet = (IList)response ["s"];
			foreach (IDictionary obj in listGameTimeOffSet) {
				if (obj ["7"] != null) {
					if (short.Parse (obj ["7"].ToString ()) == 17) {
						GlobalData.XocDiaTime.PasterData (obj);
					} else if (short.Parse (obj ["7"].ToString ()) == 10) {
						GlobalData.BauCuaTime.PasterData (obj);
					}
					else if(short.Parse (obj ["7"].ToString ()) == 18) {
						GlobalData.TaiXiuTime.PasterData (obj);
						// These keys are applied after PasterData, so when present their values
						// are the ones TaiXiuTime keeps.
						if (obj ["d"] != null) {
							GlobalData.TaiXiuTime.GameTime = int.Parse (obj ["d"].ToString());
						}
						if (obj ["c"] != null) {
							GlobalData.TaiXiuTime.DealerTime = int.Parse(obj ["c"].ToString());
						}
						if (obj ["e"] != null) {
							GlobalData.TaiXiuTime.EndTime = int.Parse(obj ["e"].ToString());
						}
					}
				}
			}
		}
		// A new GameConFig replaces the old one on every call, dropping earlier values including
		// listMiniGame. The four keys read next must be present, since ToString on a missing value
		// throws. CashOut is true only for the exact string 1.
		gameConFig = new GameConFig ();
		gameConFig.UrlVerifyIAP =response["verifyInAppUrl"].ToString();
		gameConFig.HeadLine = response["headLine"].ToString();
		gameConFig.Currency = response["currency"].ToString();
		gameConFig.CashOut = response["cashOut"].ToString().Equals("1");
		// Games is filled only inside this block, and checkGameID reads it for ids outside its
		// fixed cases.
		if (response ["update"] != null) {
			IDictionary update = (IDictionary)response ["update"];
			string games = update ["games"].ToString ();
			// Empty pieces are dropped, so games "3,4,,17" gives the entries 3, 4 and 17.
			gameConFig.Games = games.Split (new char[]{ ',' }, System.StringSplitOptions.RemoveEmptyEntries);

			gameConFig.HelpUrl = update ["helpUrl"].ToString ();
			gameConFig.PolicyUrl = update ["policyUrl"].ToString ();
			gameConFig.HotLine = update ["hotLine"].ToString ();
			gameConFig.DownUrl = update ["downUrl"].ToString ();
			gameConFig.ForceUpdate = update ["forceUpdate"].ToString ().Equals ("1");
			gameConFig.HasUpdate = update ["hasUpdate"].ToString ().Equals ("1");
		}
	}
	/// <summary>
	/// Ids 18, 3 and 4 pass, and 10 fails, before the list is consulted. Any other id passes only
	/// if it appears in gameConFig.Games, with each entry parsed by short.Parse. With Games of 5
	/// and 17, id 17 returns true and id 9 returns false.
	/// </summary>
	public bool checkGameID(int gameID){
		if (gameID == 18 || gameID == 3 || gameID == 4){
			return true;
		} 
		if (gameID == 10){
			return false;
		} 
		for (int i = 0; i < gameConFig.Games.Length; i++) {
			if (gameID == short.Parse (gameConFig.Games [i])) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Ids outside the listed groups fall back to 4, the same as the first group: 13 gives 6, and
	/// 99 gives 4.
	/// </summary>
	public int GetCapacityGame(int _gameID){
		if ((_gameID == 12) || (_gameID == 8) || (_gameID == 7)|| (_gameID == 4)|| (_gameID == 14)) {
			return 4;
		} else if ((_gameID == 13 ) || (_gameID == 2)|| (_gameID == 3)) {
			return 6;
		} else if(_gameID == 17) {//xoc dia
			return 8;
		} else if(_gameID == 10) {
			return 32;
		}
		return 4;
	}
}
