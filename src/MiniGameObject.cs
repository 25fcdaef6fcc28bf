/*
 * Holds one minigame entry from the server config. pasterData copies only the keys present in the
 * response and leaves the other fields unchanged; active is true only when "i" is 1.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class MiniGameObject
{
    [SerializeField]
    public int IdGame;

    [SerializeField]
    public int GameType;

    [SerializeField]
    public string GameUrl;

    [SerializeField]
    public bool active;

	public void pasterData(IDictionary respone){
		
		if (respone ["7"] != null) {
			this.IdGame = Int16.Parse (respone ["7"].ToString ());
		}
		if (respone ["t"] != null) {
			this.GameType = Int16.Parse (respone ["t"].ToString ());
		}
		if (respone ["i"] != null) {
			this.active = Int16.Parse (respone ["i"].ToString ()) == 1;
		}
        if (respone["l"] != null)
        {
            this.GameUrl = respone["l"].ToString();
        }
	}

 
}
