/*
 * Serializable holder for the server config that AppConfig.PasterDataConfig fills in, plus a list
 * of mini games built by pasterDataMiniGame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

[System.Serializable]
public class GameConFig {		
	[SerializeField]	public string UrlAvatar;
	[SerializeField]	public string UrlFBAvatar;
	[SerializeField]	public string UrlVerifyIAP;
	[SerializeField]	public string Currency;
	[SerializeField]	public string[] Games;
	[SerializeField]	public string HelpUrl;
	[SerializeField]	public string PolicyUrl;
	[SerializeField]	public string HotLine;
	[SerializeField]	public bool ForceUpdate;
	[SerializeField]	public bool HasUpdate;
	[SerializeField]	public string HeadLine;
	[SerializeField]	public string FanPage;
	[SerializeField]	public bool CashOut;
	[SerializeField]	public string DownUrl;
	public List<MiniGameObject> listMiniGame = new List<MiniGameObject>();
	[SerializeField]	public string msgEventSafe = string.Empty;
	[SerializeField]	public float percentSafe = -1;
	[SerializeField]	public string CashOutText = string.Empty;
	public GameConFig(){

	}
	/// <summary>
	/// Appends one MiniGameObject per element without clearing the list, so a second call adds
	/// duplicates. Each element must be an IDictionary, or the cast throws InvalidCastException.
	/// </summary>
	public  void pasterDataMiniGame(IList _listMiniGame){
		for (int i = 0; i < _listMiniGame.Count; i++) {
			MiniGameObject obj = new MiniGameObject ();
			obj.pasterData ((IDictionary)_listMiniGame [i]);
			this.listMiniGame.Add (obj);
		}
	}

}
