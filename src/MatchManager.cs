/*
 * Keeps the client-side state of one game table: table settings, the component for the game
 * variant being played, and the list of seated players. A server snapshot enters through
 * pasterDataMatch, which branches on the game id, or through PasterDataPhomJoin. Each of these
 * rebuilds ListPlayer from scratch and marks the room owner as ready and owner.
 * ResortPlayerWithOrder then drops players missing from a server order, and ReSortPlayer renumbers
 * seats so the local player gets seat 0. End-of-round money updates and card-play sounds are also
 * handled here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MatchManager
{
    [SerializeField]
    public string Match_id;

    [SerializeField]
    public long MinBet;

    [SerializeField]
    public int Capacity;

    [SerializeField]
    public int OwnerID;

    [SerializeField]
    public bool IsPlaying;

    [SerializeField]
    public int MatchNumb;

    /// <summary>
    /// Filled from "curTurnId" in the general path, from "f" in the poker path and from "h" in the
    /// phom path.
    /// </summary>
    [SerializeField]
    public int curTurnId;

    [SerializeField]
    public int GameId;

    /// <summary>
    /// After either resort method runs, this list is sorted by Seat. GetPlayerSeat reports
    /// positions in this list.
    /// </summary>
    [SerializeField]
    public List<UserModel> ListPlayer = new List<UserModel>();

    [SerializeField]
    public string lastCards;

    [SerializeField]
    public XocDiaComponent XocdiaComponent = null;

    [SerializeField]
    public int remainTime;

    [SerializeField]
    public PokerComponent pokerComponent;

    [SerializeField]
    public TienLenComponent TienLenComponent;

    [SerializeField]
    public XiToComponent XitoComponent;

    [SerializeField]
    public PhomComponent phomComponent;
    //poke param
    [SerializeField]
    public long minOnBet;

    /// <summary>
    /// Read from key "29" only when that key is present.
    /// </summary>
    [SerializeField]
    public long maxOnbet;

    /// <summary>
    /// Set only by PasterDataPhomJoin, from key "n".
    /// </summary>
    [SerializeField]
    public string onHandCard;

    /// <summary>
    /// Creates the poker component on first use. It then overwrites only DealerId, SBId and BBId
    /// from keys "f", "g" and "h", leaving the other poker values as they were.
    /// </summary>
    public void updateDataPoker(System.Collections.IDictionary response)
    {
        if (pokerComponent == null)
        {
            this.pokerComponent = new PokerComponent();
        }

        //update data poker
        this.pokerComponent.DealerId = long.Parse(response["f"].ToString());
        this.pokerComponent.SBId = long.Parse(response["g"].ToString());
        this.pokerComponent.BBId = long.Parse(response["h"].ToString());

    }

	/// <summary>
	/// GameId is read first because game id 3 hands the whole response to pasterDataPokerMatch,
	/// whose keys differ. Every other id uses the shared keys below and then adds what its own game
	/// needs.
	/// </summary>
	public void pasterDataMatch(System.Collections.IDictionary respone ){
		 
		this.GameId = short.Parse (respone["joinZone"].ToString ());
		if (this.GameId == 3) {
			pasterDataPokerMatch (respone);
		} else {
			
			this.Match_id = respone ["match_id"].ToString ();
			this.MinBet = long.Parse (respone ["28"].ToString ());

			this.Capacity = short.Parse (respone ["capacity"].ToString ());
			this.IsPlaying = bool.Parse (respone ["isPlaying"].ToString ());
			this.GameId = short.Parse (respone ["joinZone"].ToString ());
			this.MatchNumb = int.Parse (respone ["matchNum"].ToString ());
			this.OwnerID = int.Parse (respone ["roomOwner_id"].ToString ());
			// Game id 17 always gets a fresh XocDiaComponent, and "rmt", when present, gives the
			// remaining time.
			if (this.GameId == 17) {
				
				this.XocdiaComponent = new XocDiaComponent();
				this.XocdiaComponent.pasterDataMatch(respone);

				if(respone["rmt"] !=null){
					//for check time remenber
					this.remainTime = short.Parse (respone ["rmt"].ToString ());

				}
			}

			// For these ids a TienLenComponent is built only while a round is in progress. When
			// not playing, any earlier component is kept unchanged.
			if (GameId == 8 || GameId == 7 || GameId == 12) {
				if (IsPlaying) {
					this.TienLenComponent = new TienLenComponent();
					this.TienLenComponent.PasterDataMatchJoind (respone);
				}
			}
			// The same rule applies to XiToComponent for these ids.
			if (GameId == 2 || GameId == 1 || GameId == 13) {
				if (IsPlaying) {

					this.XitoComponent = new XiToComponent ();
					this.XitoComponent.PasterDataMatchJoind (respone);

             }
            }


			// get time out turn
			if (respone ["curTurnId"] != null) {
				this.curTurnId = int.Parse(respone ["curTurnId"].ToString ());
			}

			// When one of these optional keys is absent, the current value stays in place, so a
			// value from an earlier snapshot can remain.
			if (respone ["minOnBet"] != null) {
				this.minOnBet = long.Parse(respone ["minOnBet"].ToString ());
			}

			if (respone ["29"] != null) {
				this.maxOnbet = long.Parse(respone ["29"].ToString ());
			}



			// Game id 10 lists its players under "82" instead of "table_values".
			if (GameId == 10) {
				IList ListPlayerIng = (IList)respone ["82"];
				ListPlayer.Clear ();
				for (int i = 0; i < ListPlayerIng.Count; i++) {
					IDictionary dic = (IDictionary)ListPlayerIng [i];
					UserModel user = new UserModel ();
					user.PasterDataInGame (dic);
					if(user.Uid == this.OwnerID){
						user.Ready = true;
						user.Owner = true;
					}
					ListPlayer.Add (user);
				}
			} else {
				// Other game ids read players from "table_values". The list is cleared first so
				// the response replaces the previous roster rather than merging with it.
				IList ListPlayerIng = (IList)respone ["table_values"];
				ListPlayer.Clear ();
				for (int j = 0; j < ListPlayerIng.Count; j++) {
					IDictionary dic = (IDictionary)ListPlayerIng [j];
					UserModel user = new UserModel ();
					user.PasterDataInGame (dic);

					// The owner is marked ready and owner whatever the player entry itself says.
					if(user.Uid == this.OwnerID){
						user.Ready = true;
						user.Owner = true;
					}
					// Between rounds of game id 1, MoneyBet is reset to 0 whatever the entry
					// holds.
					if(!this.IsPlaying && GameId == 1 ){
						user.MoneyBet = 0;
					}
					ListPlayer.Add (user);
				}
			}
		}
	}


	/// <summary>
	/// Poker counterpart of the general parser. The table fields use the same keys except the turn
	/// id, which comes from "f". A new PokerComponent parses its own keys, and players come from
	/// "s" through PasterDataInGamePoker.
	/// </summary>
	public void pasterDataPokerMatch(System.Collections.IDictionary respone){
		
		this.Match_id = respone["match_id"].ToString();
		this.MinBet = long.Parse (respone["28"].ToString());
		
		this.Capacity = int.Parse (respone["capacity"].ToString());
		this.IsPlaying = bool.Parse ( respone["isPlaying"].ToString());
		this.GameId = short.Parse (respone["joinZone"].ToString());
		this.MatchNumb = int.Parse( respone["matchNum"].ToString());
		this.OwnerID = int.Parse (respone["roomOwner_id"].ToString());
		this.curTurnId = int.Parse (respone["f"].ToString());


		//pasre data poker match
		this.pokerComponent = new PokerComponent ();
		this.pokerComponent.pasterDataMatch (respone);

		IList ListPlayerIng = (IList)respone["s"];
		ListPlayer.Clear();
		for (int i = 0; i < ListPlayerIng.Count; i++) {
			IDictionary dic = (IDictionary)ListPlayerIng[i];
			UserModel user = new UserModel();
			user.PasterDataInGamePoker(dic);
			if(user.Uid == this.OwnerID){
				user.Ready = true;
				user.Owner = true;
			}
			ListPlayer.Add(user);
		}
	}

	
	/// <summary>
	/// Linear search that returns the first player with this uid, or null when none matches.
	/// </summary>
	public UserModel GetPlayerByUid(int uid){
		for (int i = 0; i < ListPlayer.Count; i++) {
            UserModel user = ListPlayer[i];
			if( user.Uid == uid ){
				return user;
			}
		}
		return null;
	}

	/// <summary>
	/// Exact, case-sensitive match on UserName that returns the first hit or null.
	/// </summary>
	public UserModel GetPlayerByName(string name){
		for (int i = 0; i < ListPlayer.Count; i++) {
            UserModel user = ListPlayer[i];
			if(user.UserName.Equals(name) ){
				return user;
			}
		}
		return null;
	}

	/**
	* truong hop player thoat khoi phong
	*/
	public void RemovePlayerOut(UserModel _quitPlayer){
		// Null input returns at once. Otherwise the player's UI object must carry an
		// IngamePlayerController, which is reset and hidden; for game id 4 its
		// PhomPlayerController is reset too.
		if (_quitPlayer == null)
			return;
		ListPlayer.Remove (_quitPlayer);
		_quitPlayer.PlayerUI.GetComponent<IngamePlayerController> ().ResetUI ();
		_quitPlayer.PlayerUI.GetComponent<IngamePlayerController>().UserUI.SetActive(false);

		if (GameId == 4) {
			_quitPlayer.PlayerUI.GetComponent<PhomPlayerController> ().ResetPhomPlayer();
		}
	}

	/**
	* tra ve so ghe dang ngoi cua player dua tren UID
	*/
	public int GetPlayerSeat(int uid){
		// Returns the index in ListPlayer, not the Seat field, or -1 when the uid is absent.
		for (int i = 0; i < ListPlayer.Count; i++) {
			UserModel user = ListPlayer[i];
			if( user.Uid == uid ){
				return i;
			}
		}
		return -1;
	}

	/**
	* sap xep lai mang Player 
	* Dua tren UID cua player ma hien thi ho
	* ví du ngoi vo Roi ... neu la nguoi choi thi minh luon ngoi trong top, sau do tinh tu nguoi ngoi truoc do danh so lai 
	*/
	public void ReSortPlayer(){
        // Rotates seat numbers so the local player gets 0 and the others follow in list order,
        // wrapping around. With 5 players and the local one at index 2, indexes 0 to 4 get seats
        // 3, 4, 0, 1, 2. If the local player is absent, mySeat is -1 and every seat becomes index
        // + 1.
        int mySeat = GetPlayerSeat(BaseGameController.myPlayer.Uid);
        for (int i = 0; i < ListPlayer.Count; i++)
        {
            UserModel user = ListPlayer[i];

            if (i < mySeat)
            {
                user.Seat = ListPlayer.Count + i - mySeat;
            }
            else
            {
                user.Seat = i - mySeat;
            }
        }

        // Refresh list
        this.ListPlayer = this.ListPlayer.OrderBy(f => f.Seat).ToList();
	}

	/**
	*	truyen param la JSONObject Order
	* sap xep lai thu tu cua Players 
	* var myp = [{"3":4},{"3":5}]; 
	*/
	public void ResortPlayerWithOrder(IList Order){
		// Every seat is first set to -1 so that players not named in Order can be found afterwards
		// and removed.
		for (int i = 0; i < ListPlayer.Count; i++) {
            UserModel user = ListPlayer[i];
			user.Seat = -1;
		}
		for (int i = 0; i < Order.Count; i++) {
			IDictionary dic = (IDictionary)Order[i];
			int uid = 0;
			// The uid key depends on the game: "3" for game id 3, "7" for game id 4 and "id"
			// otherwise.
			if(this.GameId == 3){
				uid = int.Parse (dic["3"].ToString());
			}else if(this.GameId == 4){
				uid = int.Parse (dic["7"].ToString());
			}else{
				uid = int.Parse (dic["id"].ToString());
			}
            UserModel user = this.GetPlayerByUid (uid);
			// A uid missing from the list is skipped.
			if (user == null) {
				continue;
			}
			// A listed player takes its index in Order as a provisional seat and is marked as
			// neither observing nor out.
			user.Seat = i;
			user.IsObserve = false;
			user.IsOutGame = false;
		}

		// A copy is iterated because RemovePlayerOut removes from ListPlayer during the loop.
		List<UserModel> DelList = new List<UserModel> (ListPlayer);
		for (int i = 0; i < DelList.Count; i++) {
            UserModel user = DelList[i];
			if(user.Seat == -1){
				this.RemovePlayerOut(user);
			}
		}
		DelList = null;

        // Refresh list
        this.ListPlayer = this.ListPlayer.OrderBy(f => f.Seat).ToList();
		// After the list is sorted by positions in Order, ReSortPlayer overwrites the seats again,
		// rotating them around the local player.
		ReSortPlayer ();
	}



	/**
	* bo tat ca caind dang hien thi tren tay cua player
	*/
	public void RemoveAllCardOnHandPlayer(GameObject PlayerUI){
		// Only resets the IngamePlayerController on the given object; ListPlayer is not touched.
		PlayerUI.GetComponent<IngamePlayerController> ().ResetUI();
	}

	/**
	* cap nhat tien cho cuoi ban 
	*/
	public void UpdateMoneyPlayerEnd(List<EndPlayerModel> _ListEndPlayer){
		// Entries whose uid is not at the table are skipped. For a match, the out-of-game flag and
		// cash are copied. When the match is the local player, the same values are mirrored into
		// BaseGameController.myPlayer.
		for (int i = 0; i < _ListEndPlayer.Count; i++) {
			EndPlayerModel endPlayer = _ListEndPlayer [i];
			UserModel user = GetPlayerByUid((int)endPlayer.uid);

			if (user != null) {
				user.IsOutGame = endPlayer.outGame;
				user.Money = (long)endPlayer.cash;
				if (user.Uid == BaseGameController.myPlayer.Uid) {
					BaseGameController.myPlayer.Money = user.Money;
					BaseGameController.myPlayer.IsOutGame = user.IsOutGame;
				}
			}
		}
	}

	//always call whene has turnCount == 0
	public void CheckCardPlaySound(string cards, int turnCount){
		
		// Splits on "#" and drops empty pieces, so "#3#16" gives two codes; the number of codes
		// picks the sound. Each code must parse as a 16-bit integer, otherwise parsing throws.
		string[] arrCards = cards.Split(new string[]{"#"}, StringSplitOptions.RemoveEmptyEntries);
		
		if (arrCards.Length == 1) {
			if (Int16.Parse (arrCards [0]) == 2 || Int16.Parse (arrCards [0]) == 15 || Int16.Parse (arrCards [0]) == 28) {
				MPSoundManager.getInstance().PlaySound("Heo");
			}else if(Int16.Parse (arrCards [0]) == 41){
				MPSoundManager.getInstance().PlaySound("HaiCo");
			}
			else {
				MPSoundManager.getInstance().PlaySound("myturn");
			}
			
		}
		else if (arrCards.Length == 4) {//if 4 card, check tứ quý
			
			// Four cards play tuquy only when, after sorting, each code is exactly 13 above the
			// previous one, as in 3, 16, 29, 42. Any other gap falls back to the turn sound.
			List<int> _list = new List<int>();
			
			for(int i=0; i<arrCards.Length; i++){
				_list.Add(Int16.Parse (arrCards [i]));
			}
			_list.Sort();
			bool isTuQuy = true;
			for(int i=0; i< _list.Count-1; i++){
				
				if(_list[i+1] - _list[i] != 13){
					isTuQuy = false;
					break;
				}
			}
			
			
			if (isTuQuy == true) {
				MPSoundManager.getInstance().PlaySound("tuquy");
			}else{
				MPSoundManager.getInstance().PlaySound("myturn");
			}
			
		} else if (arrCards.Length >= 6) {
			
			// Six or more cards choose by turnCount: 0 plays BoNay and any other value plays
			// ChatNay.
			if(turnCount ==0){
				
				MPSoundManager.getInstance().PlaySound("BoNay");
				
			}else{
				MPSoundManager.getInstance().PlaySound("ChatNay");
				
			}
		}
		else {
			// Two, three and five cards reach this branch.
			MPSoundManager.getInstance().PlaySound("myturn");
		}
	}

	/// <summary>
	/// Phom snapshot with its own short keys, where IsPlaying is true only when "g" is 1. GameId is
	/// not set here, so it keeps whatever value it had before this call.
	/// </summary>
	public void PasterDataPhomJoin(IDictionary respone){
		
		this.Match_id = respone["8"].ToString();
		this.MinBet = long.Parse (respone["j"].ToString());
		
		this.Capacity = short.Parse (respone["l"].ToString());
		this.IsPlaying = short.Parse ( respone["g"].ToString()) == 1;

		this.MatchNumb = short.Parse( respone["k"].ToString());
		this.OwnerID = int.Parse (respone["m"].ToString());

		this.onHandCard = respone ["n"].ToString ();

		this.curTurnId = int.Parse (respone["h"].ToString());

		//pasre data phom match
		this.phomComponent = new PhomComponent ();
		this.phomComponent.pasterDataMatch (respone);
		
		// Players come from "f" through PasterDataInGamePhom and replace the previous list.
		IList ListPlayerIng = (IList)respone["f"];
		ListPlayer.Clear();
		for (int i = 0; i < ListPlayerIng.Count; i++) {
			IDictionary dic = (IDictionary)ListPlayerIng[i];
			UserModel user = new UserModel();
			user.PasterDataInGamePhom(dic);
			if(user.Uid == this.OwnerID){
				user.Ready = true;
				user.Owner = true;
			}
			ListPlayer.Add(user);
		}
	}
}
