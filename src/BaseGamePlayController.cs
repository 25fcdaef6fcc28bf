/*
 * Runs a game table scene on top of BaseGameController. On start it builds or adopts a
 * MatchManager, binds each player model to a seat object in ListPlayerUI, and sets the local
 * player's action buttons. Server responses arrive through pasterDataResponse. While isFinishLoad
 * is false they are queued in listRespone, and they are replayed when the app resumes from pause.
 * Handled messages parse fields inside Task.Run and push most scene changes through
 * UnityMainThreadDispatcher. Player actions such as ready, start and quit send requests over
 * UDPConnection and reset the seat views.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using BeardedManStudios.Threading;

/// <summary>
/// T is the seat controller type that ResetMatchUI fetches. Other methods fetch
/// IngamePlayerController or PhomPlayerController directly, whatever T is.
/// </summary>
public class BaseGamePlayController<T> : BaseGameController where T : IngamePlayerController
{

	[SerializeField]
	public MatchManager _MatchManager;

	[SerializeField]
	public GameObject [] ListPlayerUI;
	[SerializeField]
	public GameObject CenterCard;
	[SerializeField]
	private Text TxtMatchDetail;
	[SerializeField]
	private Text TxtMatchMinbet;

	[SerializeField]
	public GameObject BtnUpBo;
	[SerializeField]
	public GameObject BtnXemBai;
	[SerializeField]
	public GameObject BtnTo;
	[SerializeField]
	public GameObject BtnStart;
	[SerializeField]
	public GameObject BtnReady;
	[SerializeField]
	public GameObject BtnAllIn;

	[SerializeField]
	private GameObject notification;

	[SerializeField]
	private GameObject LoadingIngame;
	/// <summary>
	/// Placeholder that checkButton assigns to any unset action button, so UpdateMyPlayerStatus can
	/// call SetActive on every button without null checks.
	/// </summary>
	[SerializeField]
	private GameObject btnTemd;

	[SerializeField]
	private GameObject PopupChatInGame;

	[SerializeField]
	public GameObject CenterPlayingCard;


	protected override void Start ()
	{
		// The manager must exist before the coroutines start, because LoadUIStartScene writes into
		// it or replaces it.
		_MatchManager = new MatchManager ();
		base.Start ();
		if (MusicBg != null) {
			MusicBg.SetActive (false);
		}
		// StartCoroutine runs a coroutine body up to its first yield right away. So checkButton
		// fills the placeholders before LoadUIStartScene reaches UpdateMyPlayerStatus, and the
		// GameId test below already sees the loaded match.
		StartCoroutine (checkButton ());
		StartCoroutine (LoadUIStartScene ());


		if (popupLoading != null) {
			DialogManager dialog = popupLoading.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ();
			// The loading dialog is closed first, and the popup object itself is destroyed 0.4
			// seconds later.
			dialog.CloseAction (); 
			Destroy(popupLoading, 0.4f);
		}

		if (_MatchManager.GameId == 3 || _MatchManager.GameId == 13 || _MatchManager.GameId == 2) {
			if (MiniGame != null) {
				MiniGame.SetActive (false);
			}

			if (PopupTaiXiu != null) {
				PopupTaiXiu.SetActive (false);
			}
		}
			

	}

	/// <summary>
	/// TienLenShowLoading sets this and every processed response clears it. It decides whether the
	/// delayed in-game loading overlay appears.
	/// </summary>
	public bool sendData = false;

	protected override void Update ()
	{
		// Base per-frame work waits until the table has finished loading.
		if (!isFinishLoad) {
			return;
		}
		base.Update ();
	}

	/// <summary>
	/// While paused, incoming responses are queued instead of applied. On resume isFinishLoad is
	/// set before the replay, so pasterDataResponse applies each queued response instead of
	/// queueing it again. Responses are replayed in arrival order.
	/// </summary>
	void OnApplicationPause (bool paused)
	{
		if (paused) {
			isFinishLoad = false;
		} else {
			isFinishLoad = true;
			if (listRespone.Count > 0) {
				foreach (IDictionary repone in listRespone) {
					pasterDataResponse (repone);
				}
				listRespone.Clear ();
			}
		}
	}

	/// <summary>
	/// Contains no wait, so the whole body runs synchronously when Start starts it.
	/// </summary>
	IEnumerator checkButton ()
	{
		if (BtnReady == null) {
			BtnReady = btnTemd;
		}
		if (BtnStart == null) {
			BtnStart = btnTemd;
		}
		if (BtnTo == null) {
			BtnTo = btnTemd;
		}
		if (BtnAllIn == null) {
			BtnAllIn = btnTemd;
		}
		if (BtnUpBo == null) {
			BtnUpBo = btnTemd;
		}
		if (BtnXemBai == null) {
			BtnXemBai = btnTemd;
		}
		yield return true;
	}

	IEnumerator LoadUIStartScene ()
	{
		// check init match
		if (GlobalData.newGame != null) {
			_MatchManager.GameId = appConfig.gameID;
			_MatchManager.Capacity = GlobalData.newGame.Capacity;
			_MatchManager.OwnerID = myPlayer.Uid;
			_MatchManager.Match_id = GlobalData.newGame.Match_id;
			_MatchManager.MinBet = GlobalData.newGame.MinBet;
			myPlayer.Money = GlobalData.newGame.OwnerCash;

			UserModel _userModel = new UserModel ();
			_userModel.Uid = myPlayer.Uid;
			_userModel.Avatar = myPlayer.Avatar;
			_userModel.Money = myPlayer.Money;
			_userModel.Level = myPlayer.Level;
			_userModel.UserName = myPlayer.UserName;
			_userModel.Ready = true;
			_userModel.Owner = true;
			_MatchManager.ListPlayer.Add (_userModel);

			if (_MatchManager.GameId == 17) {
				_MatchManager.XocdiaComponent = new XocDiaComponent ();
				_MatchManager.XocdiaComponent.Initcommon ();
			}

			Debug.Log ("newGame" + _MatchManager.ListPlayer.Count);
			// Cleared so a later scene load does not rebuild the same new table.
			GlobalData.newGame = null;

		} else if (GlobalData.matchManager != null) {
			// Adopt path: the match prepared before the scene load becomes the live manager.
			_MatchManager = GlobalData.matchManager;
			// For game ids 17 and 10 the local player is swapped into index 0 so UpdateUI places
			// them in seat 0. Example: [A, B, me] becomes [me, B, A].
			if (_MatchManager.GameId == 17 || _MatchManager.GameId == 10) {
				for (int i = 0; i < _MatchManager.ListPlayer.Count; i++) {
					UserModel player = _MatchManager.ListPlayer [i];
					if (player.Uid == myPlayer.Uid) {
						UserModel firstPlayer = _MatchManager.ListPlayer [0];
						_MatchManager.ListPlayer [0] = player;
						_MatchManager.ListPlayer [i] = firstPlayer;
						break;
					}
				}
			}
			GlobalData.matchManager = null;

		}
			
		UpdateUI (_MatchManager);
		updateMatchDetail ();
		if (PopupChatInGame != null) {
			PopupChatInGame.GetComponent<ChatInGameController> ()._matchID = _MatchManager.Match_id;
		}
		// Until isFinishLoad is set after this 0.2 second wait, pasterDataResponse keeps queueing
		// responses.
		yield return new WaitForSeconds (0.2f);
		Debug.Log ("isFinishLoad");
		isFinishLoad = true;

	}

	/// <summary>
	/// The parameter shadows the field, and all work uses the passed manager.
	/// </summary>
	public void UpdateUI (MatchManager _MatchManager)
	{
		// Every seat is hidden first (game 4 also resets its phom seat state), so seats left over
		// from a previous layout do not stay visible.
		for (int i = 0; i < ListPlayerUI.Length; i++) {
			GameObject _playerUI = ListPlayerUI [i];
			_playerUI.GetComponent<IngamePlayerController> ().UserUI.SetActive (false);
			if (_MatchManager.GameId == 4) {
				_playerUI.GetComponent<PhomPlayerController> ().ResetPhomPlayer ();
			}
		}

		for (int j = 0; j < _MatchManager.ListPlayer.Count; j++) {
			// Players beyond the seat count get no PlayerUI. Example: with 5 players and 4 seats,
			// ListPlayer[4] keeps whatever PlayerUI it had.
			if (j < ListPlayerUI.Length) {
				GameObject playerUI = ListPlayerUI [j];
				playerUI.GetComponent<IngamePlayerController> ().UserUI.SetActive (true);
				playerUI.GetComponent<IngamePlayerController> ().UpdateData (_MatchManager.ListPlayer [j]);
				_MatchManager.ListPlayer [j].PlayerUI = playerUI;
			}

		}

		UpdateMyPlayerStatus (_MatchManager);
	}

	public void updateMatchDetail ()
	{
		if (TxtMatchDetail != null) {
			TxtMatchDetail.text = MPHelper.getMatchDetailText (appConfig.gameID, _MatchManager.MatchNumb, _MatchManager.Match_id, _MatchManager.MinBet);
		}
		if (TxtMatchMinbet != null) {
			TxtMatchMinbet.text = MPHelper.FormatGameMoney (_MatchManager.MinBet);
		}
	}

	/// <summary>
	/// Clones the notification template at its own position under the same parent and sets the
	/// content on the copy. The template is not changed, so it can be cloned again.
	/// </summary>
	public void ShowNotificatonOnGame (string content)
	{
		
		GameObject notifi = (GameObject)Instantiate (notification, notification.transform.position, Quaternion.identity);

		notifi.SetActive (true);
		notifi.transform.SetParent (notification.transform.parent.transform);
		notifi.GetComponent<NotificationController> ().ChangeContent (content);
	}

	/// <summary>
	/// Returns the first seat from index 1 upward whose UserUI is hidden, or null when all of them
	/// are showing.
	/// </summary>
	public GameObject getEmtySlotOnTable ()
	{
		for (int i = 1; i < ListPlayerUI.Length; i++) {
			if (!ListPlayerUI [i].GetComponent<IngamePlayerController> ().UserUI.activeSelf) {
				return ListPlayerUI [i];
			}

		}
		return null;
	}

	/// <summary>
	/// Game 17 leaves the buttons as they are. During play, ready and start are hidden. Observers
	/// see no action buttons. Seated players see them, but they are clickable only when curTurnId
	/// is their uid. Between matches the owner gets Start, the others get Ready, and Ready stays
	/// clickable until that player is ready.
	/// </summary>
	public virtual void UpdateMyPlayerStatus (MatchManager _MatchManager)
	{
		UserModel player = _MatchManager.GetPlayerByUid (myPlayer.Uid);
		// Returns without touching buttons when the local uid is not in ListPlayer.
		if (player == null) {
			MPHelper.DebugLog ("UpdateMyPlayerStatus: ==>>> nulll " + _MatchManager.ListPlayer.Count);
			return;
		}
		if (_MatchManager.GameId == 17) {
		} else {
			if (_MatchManager.IsPlaying) {
				BtnReady.SetActive (false);
				BtnStart.SetActive (false);
				if (player.IsObserve) {
					BtnTo.SetActive (false);
					BtnAllIn.SetActive (false);
					BtnUpBo.SetActive (false);
					BtnXemBai.SetActive (false);
				} else {
					BtnTo.SetActive (true);
					BtnAllIn.SetActive (true);
					BtnUpBo.SetActive (true);
					BtnXemBai.SetActive (true);


					BtnTo.GetComponent<Button> ().interactable = player.Uid == _MatchManager.curTurnId;
					BtnAllIn.GetComponent<Button> ().interactable = player.Uid == _MatchManager.curTurnId;
					BtnUpBo.GetComponent<Button> ().interactable = player.Uid == _MatchManager.curTurnId;
					BtnXemBai.GetComponent<Button> ().interactable = player.Uid == _MatchManager.curTurnId;
				}

			} else {
				BtnReady.SetActive (!player.Owner);
				BtnStart.SetActive (player.Owner);
				BtnTo.SetActive (false);
				BtnAllIn.SetActive (false);
				BtnUpBo.SetActive (false);
				BtnXemBai.SetActive (false);

				BtnReady.GetComponent<Button> ().interactable = !player.Ready;
				BtnStart.GetComponent<Button> ().interactable = true;
			}
		}
	}

	/// <summary>
	/// Order matters. Responses are queued while loading. The base class handles every applied
	/// response first. A response with no code stops there. Any response other than PING hides the
	/// in-game loading overlay. A code of 0 ends handling in this class, so the cases below run
	/// only for nonzero codes.
	/// </summary>
	public override void pasterDataResponse (IDictionary response)
	{
		if (!isFinishLoad) {
			listRespone.Add (response);
			return;
		}
		base.pasterDataResponse (response);
		if (response ["code"] == null) {
			return;
		}

		string mid = (response ["mid"]).ToString ();
		int code = Convert.ToInt32 (response ["code"].ToString ());

		// Any response cancels a pending TienLenShowLoading overlay that has not appeared yet.
		sendData = false;

		if (int.Parse (mid) != MessageID.PING) {
			UnityMainThreadDispatcher.Instance ().Enqueue (() => {
				LoadingIngame.SetActive(false);
			});
		}

		if (code == 0) {
			return;
		}
	
		switch (int.Parse (mid)) {
		// The two enqueued actions run in the order queued. The ready mark and sound come before
		// the playing-state check.
		case MessageID.MATCH_READY:
			{

				Task.Run (()=> {
					int uid = int.Parse (response ["uid"].ToString ());
					UserModel _playerReady = _MatchManager.GetPlayerByUid (uid);
				
					if (_playerReady != null) {		
						
						UnityMainThreadDispatcher.Instance().Enqueue(() => {
							MPSoundManager.getInstance ().PlaySound ("ready"); 
							_playerReady.Ready = true;
							_playerReady.PlayerUI.GetComponent<IngamePlayerController> ().UpdateData (_playerReady);
						
							if (_playerReady.Uid == myPlayer.Uid) {
								BtnReady.GetComponent<Button> ().interactable = false;
							}
						});
						// A ready event that arrives while the match is flagged as playing marks
						// the local state as stale. The flag is cleared and the match is rejoined
						// through reloadMatch to fetch fresh data, on the main thread.
						UnityMainThreadDispatcher.Instance().Enqueue(() => {
							if (_MatchManager.IsPlaying) {
								_MatchManager.IsPlaying = false;
								RestartReload ();
								showProgressLoading ("Đang tải dữ liệu ...");
							
							} 
						});
					}
				}, 0);

				break;
			}

		// A uid already in the match only has IsOutGame cleared and keeps its seat. A new uid is
		// appended and shown in the first free seat.
		case MessageID.MATCH_JOINED:
			{
				Task.Run (()=> {
						// paster data model
					UserModel _playerJoined = new UserModel ();
					_playerJoined.PasterDataJoined (response);
					UserModel checkPlayer = _MatchManager.GetPlayerByUid (_playerJoined.Uid);
					if (checkPlayer != null) {
						checkPlayer.IsOutGame = false;
						return;
					} else {
						_MatchManager.ListPlayer.Add (_playerJoined);
					}
					MPHelper.DebugLog ("MATCH_JOINED: " + _playerJoined.UserName);
				

					UnityMainThreadDispatcher.Instance ().Enqueue (() => {
						MPSoundManager.getInstance ().PlaySound ("join"); 
						GameObject playerSlot = getEmtySlotOnTable ();
						playerSlot.GetComponent<IngamePlayerController> ().UserUI.SetActive (true);
						playerSlot.GetComponent<IngamePlayerController> ().UpdateData (_playerJoined);
						_playerJoined.PlayerUI = playerSlot;
					});
				}, 0);
				break;
			}

		// Ignored when match_id is present and names another match. With a new owner the ownership
		// is moved. Otherwise the named player is kicked. In both cases the local buttons are
		// refreshed.
		case MessageID.KICK_OUT:
			{
				Task.Run (()=> {
					// check match đuổi
					if (response ["match_id"] != null && int.Parse (response ["match_id"].ToString ()) != int.Parse (_MatchManager.Match_id)) {
						return;
					}

					// Owner title used in the notification texts. Game 1 uses a different word.
					string textTemp = "chủ bàn";
					if (_MatchManager.GameId == 1) {
						textTemp = "CHƯƠNG";
					}

					int newOwner = int.Parse (response ["newOwner"].ToString ());
					int uidKick = int.Parse (response ["uid"].ToString ());


					UnityMainThreadDispatcher.Instance ().Enqueue (() => {
						// A newOwner of 0 or less, or one equal to the current owner, means a
						// plain kick rather than an ownership change.
						if (newOwner > 0 && newOwner != _MatchManager.OwnerID) { // Change owner
							for (int i = 0; i < _MatchManager.ListPlayer.Count; i++) {
								// Owner is cleared on every player except the new one, so at most
								// one player holds it afterwards.
								_MatchManager.ListPlayer [i].Owner = _MatchManager.ListPlayer [i].Uid == newOwner;
							}
							UserModel newOwnerPlayer = _MatchManager.GetPlayerByUid (newOwner);
							UserModel quitPlayer = _MatchManager.GetPlayerByUid (uidKick);

							if (newOwnerPlayer == null || quitPlayer == null) {
								return;
							}
							newOwnerPlayer.Ready = true;
							newOwnerPlayer.Owner = true;

							quitPlayer.Ready = false;
							quitPlayer.Owner = false;

							newOwnerPlayer.PlayerUI.GetComponent<IngamePlayerController> ().UpdateData (newOwnerPlayer);
						

							// Game 1 removes the player who lost ownership from the table. Other
							// games keep that player seated and only refresh their seat.
							if ((_MatchManager.GameId == 1)) {
								if (quitPlayer.Uid == myPlayer.Uid) {
									showNotificationmsg ("Bạn đã bị đuổi vì không bắt đầu trận đấu.");
									BaseGameController.myPlayer.Owner = false;
								} else if (newOwnerPlayer.Uid == myPlayer.Uid && myPlayer.Owner == false) {
									showNotificationmsg ("Bạn trở thành " + textTemp + " mới.");
									BaseGameController.myPlayer.Owner = true;
								} else if (newOwnerPlayer.Uid != _MatchManager.OwnerID) {
									ShowNotificatonOnGame ("Người chơi " + newOwnerPlayer.UserName + " đã trở thành " + textTemp + ".");
								}
								_MatchManager.RemovePlayerOut (quitPlayer);

							} else {

								quitPlayer.PlayerUI.GetComponent<IngamePlayerController> ().UpdateData (quitPlayer);

								if (quitPlayer.Uid == myPlayer.Uid) {
									showNotificationmsg ("Bạn đã mất quyền " + textTemp + " vì không bắt đầu trận đấu.");
									BaseGameController.myPlayer.Owner = false;
								} else if (newOwnerPlayer.Uid == myPlayer.Uid && myPlayer.Owner == false) {
									if ((_MatchManager.GameId == 1)) {
										showNotificationmsg ("Bạn trở thành " + textTemp + " mới.");
									} else {
										showNotificationmsg ("Bạn trở thành " + textTemp + " mới.");
									}
									BaseGameController.myPlayer.Owner = true;
								} else if (newOwnerPlayer.Uid != _MatchManager.OwnerID) {
									ShowNotificatonOnGame ("Người chơi " + newOwnerPlayer.UserName + " đã trở thành " + textTemp + ".");
								}
							}

							_MatchManager.OwnerID = newOwner;
						} else {
							UserModel playerKick = _MatchManager.GetPlayerByUid (uidKick);
							// Being kicked yourself sets appConfig.kickOut and leaves for
							// RoomScene. Anyone else is announced and removed.
							if (playerKick.Uid == myPlayer.Uid) {
								appConfig.kickOut = true;
								SceneManager.LoadScene ("RoomScene");
							} else {
								ShowNotificatonOnGame ("Người chơi " + playerKick.UserName + " bị kick ra khỏi bàn.");
								_MatchManager.RemovePlayerOut (playerKick);
							}

						}
						UpdateMyPlayerStatus (_MatchManager);
					});
				}, 0);
				break;
			}
		// A player left. If it is the local player, the money is refreshed and the scene returns
		// to RoomScene. Otherwise ownership moves when needed, and the leaver is removed.
		case MessageID.MATCH_CANCEL:
			{
				Task.Run (()=> {
					string textTemp = "chủ bàn";
					if (_MatchManager.GameId == 1) {
						textTemp = "CHƯƠNG";
					}
					// Paster data Model
					int uidQuit = int.Parse (response ["uid"].ToString ());
					if (uidQuit == myPlayer.Uid) {
							
						UnityMainThreadDispatcher.Instance ().Enqueue (() => {
							// Key 30 is preferred for the returned balance. Key 8 is used only
							// when 30 is absent.
							if (response ["30"] != null) {
								myPlayer.Money = long.Parse (response ["30"].ToString ());
							} else {
								myPlayer.Money = long.Parse (response ["8"].ToString ());
							}
							SceneManager.LoadScene ("RoomScene");
						});
					} else {
						UnityMainThreadDispatcher.Instance ().Enqueue (() => {
							UserModel playerQuit = _MatchManager.GetPlayerByUid (uidQuit);

							int newOwner = int.Parse (response ["newOwner"].ToString ());

							if (newOwner > 0 && newOwner != _MatchManager.OwnerID) { // Change owner
								for (int i = 0; i < _MatchManager.ListPlayer.Count; i++) {
									_MatchManager.ListPlayer [i].Owner = _MatchManager.ListPlayer [i].Uid == newOwner;
								}
								// Games 17 and 10 skip the owner notices and seat refresh and just
								// remove the leaver.
								if ((_MatchManager.GameId == 17 || _MatchManager.GameId == 10)) {
									_MatchManager.RemovePlayerOut (playerQuit);
									return;
								}
								UserModel newOwnerPlayer = _MatchManager.GetPlayerByUid (newOwner);
								UserModel quitPlayer = _MatchManager.GetPlayerByUid (uidQuit);


								if (newOwnerPlayer == null || quitPlayer == null) {
									_MatchManager.RemovePlayerOut (playerQuit);
									return;
								}
								newOwnerPlayer.Ready = true;
								newOwnerPlayer.Owner = true;

								quitPlayer.Ready = false;
								quitPlayer.Owner = false;

								newOwnerPlayer.PlayerUI.GetComponent<IngamePlayerController> ().UpdateData (newOwnerPlayer);
								quitPlayer.PlayerUI.GetComponent<IngamePlayerController> ().UpdateData (quitPlayer);



								if (quitPlayer.Uid == myPlayer.Uid) {
									showNotificationmsg ("Bạn đã mất quyền " + textTemp + " vì không bắt đầu trận đấu.");
									BaseGameController.myPlayer.Owner = false;
								} else if (newOwnerPlayer.Uid == myPlayer.Uid && myPlayer.Owner == false) {
									if ((_MatchManager.GameId == 1)) {
										showNotificationmsg ("Bạn trở thành " + textTemp + " mới.");
									} else {
										showNotificationmsg ("Bạn trở thành " + textTemp + " mới.");
									}
									BaseGameController.myPlayer.Owner = true;
								} else if (newOwnerPlayer.Uid != _MatchManager.OwnerID) {
									ShowNotificatonOnGame ("Người chơi " + newOwnerPlayer.UserName + " đã trở thành " + textTemp + ".");
								}
								// The buttons are refreshed before OwnerID is updated and before
								// the leaver is removed.
								UpdateMyPlayerStatus (_MatchManager);
								_MatchManager.OwnerID = newOwner;
							}

							// Reached when there is no owner change, and after a completed owner
							// change.
							_MatchManager.RemovePlayerOut (playerQuit);
						});
					}
				}, 0);
				break;
			}

		case MessageID.MATCH_END:
		case MessageID.POKER_MATCH_END:
			{
				Task.Run (() => {
					string textTemp = "chủ bàn";
					if (_MatchManager.GameId == 1) {
						textTemp = "CHƯƠNG";
					}
					// Games 17 and 10 keep ownership unchanged at match end.
					if (_MatchManager.GameId == 17 || _MatchManager.GameId == 10) {
						return;
					}
					string newOwnerKey = "newOwner";
					// Poker match end carries the new owner under key a instead of newOwner.
					if (int.Parse (mid) == MessageID.POKER_MATCH_END) {
						newOwnerKey = "a";
					}
					if (response [newOwnerKey] != null) {
						int newOwner = int.Parse (response [newOwnerKey].ToString ());
						// Nothing changes when the owner is the same or the uid is not in the
						// match.
						if (newOwner == _MatchManager.OwnerID) {
							return;
						}
						UserModel _newOwner = _MatchManager.GetPlayerByUid (newOwner);
						if (_newOwner != null) {
							
							for (int i = 0; i < _MatchManager.ListPlayer.Count; i++) {
								_MatchManager.ListPlayer [i].Owner = _MatchManager.ListPlayer [i].Uid == newOwner;
							}
							UnityMainThreadDispatcher.Instance().Enqueue(() => {
								_newOwner.Ready = true;
								_newOwner.Owner = true;
								// OwnerID still holds the previous owner here. If that was the
								// local player and the new owner is someone else, the local player
								// lost ownership.
								if (_MatchManager.OwnerID == myPlayer.Uid && _newOwner.Uid != myPlayer.Uid) {
									ShowNotificatonOnGame ("Bạn đã mất quyền " + textTemp + ".");
									BaseGameController.myPlayer.Owner = false;
								} else if (_newOwner.Uid == myPlayer.Uid && myPlayer.Owner == false) {
									if ((_MatchManager.GameId == 1)) {
										showNotificationmsg ("Bạn trở thành " + textTemp + " mới.");
									} else {
										showNotificationmsg ("Bạn trở thành " + textTemp + " mới.");
									}
									BaseGameController.myPlayer.Owner = true;
								} else if (_newOwner.Uid != _MatchManager.OwnerID) {
									ShowNotificatonOnGame ("Người chơi " + _newOwner.UserName + " đã trở thành " + textTemp + ".");
								}

								// OwnerID changes only after the checks above, which compare against
								// the previous owner. In game 1 it is not updated here, so the stored
								// owner stays as it was.
								if (_MatchManager.GameId != 1) {
									_MatchManager.OwnerID = newOwner;
								}
							});
						}
					}
				}, 0);

				break;
			}
		// The sender is matched by user name. The chat popup gets the line, and the sender's seat
		// shows a bubble when that name is found in ListPlayer.
		case MessageID.CHAT:
			{
				Task.Run (() => {
					// paster data model
					RoomChatModel chatModel = new RoomChatModel ();
					chatModel.userName = response ["sender"].ToString ();
					chatModel.msg = response ["msg"].ToString ();

					UserModel _playerChat = _MatchManager.GetPlayerByName (chatModel.userName);
					UnityMainThreadDispatcher.Instance().Enqueue(() => {
						if (PopupChatInGame != null) {
							
							PopupChatInGame.GetComponent<ChatInGameController> ().UpdateChat (chatModel);
						}
						if (_playerChat != null) {
							
							_playerChat.PlayerUI.GetComponent<IngamePlayerController> ().PlayerChat (chatModel.msg);
						}
					});
				}, 0);
				break;
			}
		// Key 5 is the new balance and key 6 the amount added. The global player money and top bar
		// always update. The seat money updates only when no match is in play, and otherwise the
		// notice says it will update after the round.
		case MessageID.MONEY_NOTIFICATION:
			{
				Task.Run (()=> {
					long cash = long.Parse (response ["5"].ToString ());
					long MoneyAdd = long.Parse (response ["6"].ToString ());
					UnityMainThreadDispatcher.Instance().Enqueue(() => {
						BaseGameController.myPlayer.Money = cash;

						if (topController.PlayerUI != null && myPlayer != null) {

							topController.PlayerUI.GetComponent<OutGamePlayerController> ().UpdatePlayerMoney (myPlayer);
						}
						if (_MatchManager.IsPlaying) {
							showNotificationmsg ("Bạn đã nạp " + MPHelper.FormatGameMoney (MoneyAdd) + " " + appConfig.gameConFig.Currency + " thành công, số tiền sẽ được cập nhật sau khi kết thúc ván chơi.");
						} else {
							showNotificationmsg ("Bạn đã nạp " + MPHelper.FormatGameMoney (MoneyAdd) + appConfig.gameConFig.Currency + " thành công. Số dư hiện tại là " + MPHelper.FormatGameMoney (cash) + appConfig.gameConFig.Currency);
							UserModel _myPlayer = _MatchManager.GetPlayerByUid (BaseGameController.myPlayer.Uid);
							_myPlayer.Money = BaseGameController.myPlayer.Money;
							_myPlayer.PlayerUI.GetComponent<IngamePlayerController> ().UpdatePlayerMoney (_myPlayer);
						}
					});
				}, 0);
				break;
			}

		// Opens a profile popup for the returned user. In the listed game ids, the table owner
		// viewing another player also gets a kick button bound to this match.
		case MessageID.GET_USER_INFO:
			{
				Task.Run (()=> {
					// paster data model
					ProfileModel profileModel = new ProfileModel ();
					profileModel.PasterDataInGame (response);

					UnityMainThreadDispatcher.Instance().Enqueue(()=> {
						GameObject popupUserInfo = (GameObject)Instantiate (GameUIInstance.GetPopupUserProfile ());
						popupUserInfo.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().showDialog (true);
						popupUserInfo.GetComponent<CanvasManager> ().Dialog.GetComponent<ProfileCompoment> ().setDataProfile (profileModel);
						if (_MatchManager.GameId == 13 || _MatchManager.GameId == 8 || _MatchManager.GameId == 7 || _MatchManager.GameId == 12 || _MatchManager.GameId == 2 || _MatchManager.GameId == 1 || _MatchManager.GameId == 4) {
							if (_MatchManager.OwnerID == myPlayer.Uid && profileModel.Uid != myPlayer.Uid) {
								popupUserInfo.GetComponent<CanvasManager> ().Dialog.GetComponent<ProfileCompoment> ().btnKick.SetActive (true);
								popupUserInfo.GetComponent<CanvasManager> ().Dialog.GetComponent<ProfileCompoment> ()._matchID = _MatchManager.Match_id;
							}
						}
					});
				}, 0);
				break;
			}

		// Handled directly on the calling thread, without Task.Run or the dispatcher.
		case MessageID.LIST_INVITED_PLAY:
			{
				if (PopupInvited != null) {
					PopupInvited.GetComponent<PopupMoichoiController> ().PasterDataRespone (response, _MatchManager.Match_id);
				}
				break;
			}
		}
	}



	// Action Game........

	public void ReadyAction ()
	{
		// send to server Ready
		UDPConnection.getInstance ().sendRequest (RequestDataModel.ReadyAction (_MatchManager.Match_id));

		// After the ready request, every seat is cleared for the next match. Game 4 uses the phom
		// reset, and other games use ResetUI.
		for (int i = 0; i < _MatchManager.ListPlayer.Count; i++) {
			if (_MatchManager.GameId == 4) {
				_MatchManager.ListPlayer [i].PlayerUI.GetComponent<PhomPlayerController> ().ResetPhomPlayer ();

			} else {
				_MatchManager.ListPlayer [i].PlayerUI.GetComponent<IngamePlayerController> ().ResetUI ();
			}
		}
		if (CenterPlayingCard != null) {
			CenterPlayingCard.GetComponent<CenterCardPlaying> ().ResetCardPlay ();
		}
	}

	/// <summary>
	/// Same seat and center-card reset as ReadyAction, sent with the start request.
	/// </summary>
	public void StartAction ()
	{			

		UDPConnection.getInstance ().sendRequest (RequestDataModel.StartMatchAction (_MatchManager.Match_id));
		for (int i = 0; i < _MatchManager.ListPlayer.Count; i++) {
			if (_MatchManager.GameId == 4) {

				_MatchManager.ListPlayer [i].PlayerUI.GetComponent<PhomPlayerController> ().ResetPhomPlayer ();
			} else {

				_MatchManager.ListPlayer [i].PlayerUI.GetComponent<IngamePlayerController> ().ResetUI ();
			}
		}
		if (CenterPlayingCard != null) {
			CenterPlayingCard.GetComponent<CenterCardPlaying> ().ResetCardPlay ();
		}
	
	}

	/// <summary>
	/// Asks for confirmation. Only btn1 triggers QuitMatch.
	/// </summary>
	public override void BackAction ()
	{
		GameObject popup = (GameObject)Instantiate (GameUIInstance.GetPopup ());
		popup.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().setNotificationText ("Bạn có muốn thoát game không?");
		popup.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().showDialog (true);

		Button btn1 = popup.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().btn1.GetComponent<Button> ();
		btn1.onClick.AddListener (() => {
			QuitMatch ();
		});

	}

	/// <summary>
	/// Sends the quit request and shows loading. Leaving the scene waits for the MATCH_CANCEL
	/// response that names the local uid.
	/// </summary>
	public void QuitMatch ()
	{
		UDPConnection.getInstance ().sendRequest (RequestDataModel.QuitMatch (_MatchManager.Match_id));
		showProgressLoading ("Thoát game...");
	}

	public void ChatAction ()
	{
		if (PopupChatInGame != null) {

			if (PopupChatInGame.activeSelf) {
				PopupChatInGame.SetActive (false);
			} else {
				PopupChatInGame.SetActive (true);
			}
		}
	}

	public void MoneyAction ()
	{
	}

	/// <summary>
	/// The overlay is hidden again by the next response that is not PING.
	/// </summary>
	public void showProgressLoadingIngame (string msg)
	{
		
		LoadingIngame.SetActive (true);
		DialogManager dialog = LoadingIngame.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ();
		dialog.contentText.text = msg;
	}

	/// <summary>
	/// After the delay, spawns the money_text prefab at the target and parents it there. Local
	/// scale is then reset to 1, because SetParent keeps world scale by default. The copy is
	/// destroyed after 4 seconds.
	/// </summary>
	public IEnumerator ShowWinMoney (long moneyWin, GameObject _gameObject, float delay)
	{
		yield return new WaitForSeconds (delay);
		Debug.Log ("win money:  " + moneyWin);
		string pathtMoneylodePref = "prefab/money_text";
		GameObject moneyPref = Resources.Load (pathtMoneylodePref) as GameObject;
		GameObject money = (GameObject)Instantiate (moneyPref, _gameObject.transform.position, Quaternion.identity);

		money.name = "money_text";
		money.SetActive (true);
		money.transform.SetParent (_gameObject.transform);
		money.GetComponent<NumberController> ().Init (moneyWin);
		money.transform.localScale = new Vector3 (1f, 1f, 1f);
		Destroy (money, 4f);
	}

	[HideInInspector]
	public List<IDictionary> listRespone = new List<IDictionary> ();

	public void InGameAction (int _action)
	{
		// The int from the UI event is cast to InGameTag. Chat, money, network and invited tags do
		// nothing here.
		InGameTag inGameTag = (InGameTag)_action;
		switch (inGameTag) {
		case InGameTag.TagBack:
			{
				GameObject popup = (GameObject)Instantiate (GameUIInstance.GetPopup ());
				popup.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().setNotificationText ("Bạn có muốn thoát game không?");
				popup.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().showDialog (true);

				Button btn1 = popup.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().btn1.GetComponent<Button> ();
				btn1.onClick.AddListener (() => {
					QuitMatch ();
				});
				break;
			}
		case InGameTag.TagChat:
			{
				break;
			}
		case InGameTag.TagMoney:
			{

				break;
			}
		case InGameTag.TagNetWork:
			{

				break;
			}
		case InGameTag.TagInvited:
			{
				break;
			}
		case InGameTag.TagBackBacay:
			{
				BackAction ();
				break;
			}
		case InGameTag.TagSetting:
			{
				
				GameObject popupSetting = (GameObject)Instantiate (GameUIInstance.GetPopupSetting ());
				popupSetting.SetActive (true);
				popupSetting.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().showDialog (true);
				break;
			}
		default:
			{
				break;
			}
		}
	}


	/// <summary>
	/// After 1.5 seconds, each player's seat money is shown and their bet is reset to 0. It
	/// iterates a copy, so changes RemovePlayerOut makes to ListPlayer do not affect the walk. A
	/// local player marked out of game leaves for RoomScene, and others marked out are removed.
	/// </summary>
	public IEnumerator UpdatePlayerEnd ()
	{
		yield return new WaitForSeconds (1.5f);

		List<UserModel> newList = new List<UserModel> (_MatchManager.ListPlayer);
		for (int i = 0; i < newList.Count; i++) {
			UserModel _user = newList [i];
			_user.PlayerUI.GetComponent<IngamePlayerController> ().UpdatePlayerMoney (_user);
			_user.MoneyBet = 0;
			if (_user.IsOutGame) {
				if (_user.Uid == myPlayer.Uid) {
					goToScecen ("RoomScene");
				} else {
					_MatchManager.RemovePlayerOut (_user);
				}
			}
		}


		Resources.UnloadUnusedAssets ();
	}

	/// <summary>
	/// Six seconds later, seats and center cards are reset only if no new match has started in the
	/// meantime.
	/// </summary>
	public IEnumerator ResetMatchUI ()
	{
		yield return new WaitForSeconds (6f);
		if (!_MatchManager.IsPlaying) {
			for (int i = 0; i < _MatchManager.ListPlayer.Count; i++) {
				_MatchManager.ListPlayer [i].PlayerUI.GetComponent<T> ().ResetUI ();
			}

			if (CenterPlayingCard != null) {
				CenterPlayingCard.GetComponent<CenterCardPlaying> ().ResetCardPlay ();
			}
		}
	}

	public void moveChip (GameObject from, GameObject to)
	{
	}

	/// <summary>
	/// Lerp clamps t to 1, and each frame starts from the current position. The chip therefore
	/// speeds toward the target and lands on it exactly once a second has elapsed (about 60 frames
	/// at 60 fps), which ends the loop.
	/// </summary>
	IEnumerator MoveFunction (GameObject chipmove, Vector3 to)
	{
		float timeSinceStarted = 0f;
		while (true) {


			timeSinceStarted += Time.deltaTime;
			chipmove.transform.position = Vector3.Lerp (chipmove.transform.position, to, timeSinceStarted);


			if (chipmove.transform.position == to) {
				yield break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Creates the invite popup only once. Later calls do nothing while PopupInvited exists.
	/// </summary>
	public void ShowPopupInvited ()
	{
		if (PopupInvited == null) {
			PopupInvited = (GameObject)GameObject.Instantiate (Resources.Load ("UI/PopupMoiChoi") as GameObject);
			PopupInvited.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().showDialog (true);
		}
	}

	// The reload started last; a new one stops it first.
	private Coroutine reloading;

	/// <summary>
	/// If several stale ready events arrive within the 0.1 second wait, only the last reload
	/// survives to send a join request.
	/// </summary>
	protected void RestartReload ()
	{
		if (reloading != null) {
			StopCoroutine (reloading);
		}
		reloading = StartCoroutine (reloadMatch ());
	}

	/// <summary>
	/// Game 4 rejoins through NewJoinGame and other games through JoinGame, both with false and the
	/// current match and game ids.
	/// </summary>
	public IEnumerator reloadMatch ()
	{
		yield return new WaitForSeconds (0.1f);
		if (_MatchManager.GameId == 4) {
			UDPConnection.getInstance ().sendRequest (RequestDataModel.NewJoinGame (false, _MatchManager.Match_id, _MatchManager.GameId));
		} else {
			UDPConnection.getInstance ().sendRequest (RequestDataModel.JoinGame (false, _MatchManager.Match_id, _MatchManager.GameId));
		}
	}

	/// <summary>
	/// The overlay appears only if no response arrives within 0.3 seconds. Example: a reply after
	/// 0.1 seconds clears sendData, so the overlay never appears.
	/// </summary>
	public IEnumerator TienLenShowLoading (string msg)
	{
		sendData = true;
		yield return new WaitForSeconds (0.3f);
		if (sendData) {
			showProgressLoadingIngame (msg);	
		}
	}
}
