/*
 * Base scene controller that turns queued server responses into player, match, shop and mini-game
 * state, scene loads and popups. Each frame Update takes at most one response from the shared
 * GlobalData.ListRespone queue, after a short delay, and passes it to pasterDataResponse, which
 * handles disconnects and status codes first and then switches on the message id. Heavier parsing
 * runs through Task.Run, and Unity work is enqueued on UnityMainThreadDispatcher. Static fields
 * such as myPlayer, appConfig, ListShop, topController and the popups kept with DontDestroyOnLoad
 * outlive scene loads, so each scene's Start re-binds them. HTTP replies from WaitForHttpRequest
 * join the same queue as socket replies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Stores;
using MiniJSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using BeardedManStudios.Threading;
public class BaseGameController : MonoBehaviour {
		
		/// <summary>
		/// Static and shared across scenes; Start asks for the shop list only while it is empty,
		/// and the INAPP_EXCHANGE_RATE handler clears and refills it.
		/// </summary>
		public static List<ShopModel> ListShop = new List<ShopModel> ();

		public enum MatchState { Waitting, Started, End }
		/// <summary>
		/// Set in Start, so it points to the most recently started controller; several response
		/// handlers use its PlayerUI rather than their own.
		/// </summary>
		public static BaseGameController topController;
		/// <summary>
		/// Null until the first LOGIN response creates it; many handlers read it, so they expect a
		/// logged-in player.
		/// </summary>
		public static UserModel myPlayer = null;
		public static AppConfig appConfig;
		protected UDPConnection gameSocket;
		[SerializeField] protected SysazaTimer pingServer;

		public static GameObject MusicBg;
		/// <summary>
		/// Static so one loading popup, kept with DontDestroyOnLoad, can be shared by controllers
		/// in every scene.
		/// </summary>
		[SerializeField] public static GameObject popupLoading;
		/// <summary>
		/// Handle of the 15-second auto-hide coroutine, stopped whenever the popup is shown again
		/// or hidden.
		/// </summary>
		private Coroutine autoHideLoading;
		[SerializeField] public GameObject PlayerUI;

		[SerializeField] private GameObject PopupMoney;
		public GameObject PopupInvited;
		//load scene async
		public bool isFinishLoad;
		/// <summary>
		/// When set, a scene has been preloaded; match responses switch it on through
		/// allowSceneActivation instead of calling LoadScene.
		/// </summary>
		public AsyncOperation loadSceneAsync = null;

		public static GameObject PopupTaiXiu;

		public static GameObject MiniGame;

		[SerializeField] public Camera camera_;
		private UnityEngine.Object thisLock = new UnityEngine.Object ();
		/// <summary>
		/// Minimum gap in seconds between two queued responses being handled by Update.
		/// </summary>
		public float responeWaittingTime = 0.12f;
		private float timedelayRespone = 0;

		protected virtual void Start ()
		{
				// The game keeps running and the screen stays awake while in the background, so
				// the connection is kept alive.
				Application.runInBackground = true;
				Screen.sleepTimeout = SleepTimeout.NeverSleep;

				//dispose node have null 
				Resources.UnloadUnusedAssets ();
				//music backgrond
				if (MusicBg != null) {
						if (appConfig.BackGroundSound) {
								if (!MusicBg.activeSelf) {
										MusicBg.SetActive (true);
								}
						} else {
								if (MusicBg.activeSelf) {
										MusicBg.SetActive (false);
								}
						}
				}
		
		
				// Set early so handlers that use topController refer to this scene's controller.
				topController = this;
				// The response handlers enqueue work on UnityMainThreadDispatcher, so one is added
				// to this object if it has none.
				UnityMainThreadDispatcher dispatcher = this.gameObject.GetComponent<UnityMainThreadDispatcher> ();
				if (dispatcher == null) {
						this.gameObject.AddComponent<UnityMainThreadDispatcher> ();
				}

				MPHelper.getGameScale ();

				// Loaded from storage only once; later scenes reuse the static instance.
				if (appConfig == null) {
						appConfig = new AppConfig ();
						appConfig.GetAppConfig ();
				}

				appConfig.Version = Application.version;

				// The ping timer is only created here when none is assigned; it gets a ping
				// request only for a logged-in player (Uid above 0), otherwise dataSend stays
				// null.
				if (pingServer == null) {
						pingServer = this.gameObject.AddComponent<SysazaTimer> ();
						if (myPlayer != null && myPlayer.Uid > 0) {
								pingServer.dataSend = RequestDataModel.PingToServer ();
						} else {
								pingServer.dataSend = null;
						}
				}


				// The kick flag is cleared as soon as it is read, so the notice shows once.
				if (appConfig.kickOut) {
						appConfig.kickOut = false;
						showNotificationmsg ("Bạn đã bị kick ra khỏi bàn.");
				}

				GameUIInstance.InitInstance ();

				if (PlayerUI != null && myPlayer != null) {
						PlayerUI.GetComponent<OutGamePlayerController> ().LoadPlayerData (myPlayer);
				}

				if (myPlayer != null && myPlayer.Uid > 0 && ListShop.Count == 0) {
						StartCoroutine (WaitForHttpRequest (RequestDataModel.GetShopList ()));
				}

		
				// Both Phom flags end up false, so state from the last hand does not carry into
				// the new scene.
				if (PlayPhomController.isHaBai) {
						PlayPhomController.isHaBai = false;
				}
				PlayPhomController.isGuiBai = false;

				// These canvases outlive scene loads, so they are attached to the new scene's
				// camera.
				if (PopupTaiXiu != null) {
						PopupTaiXiu.GetComponent<Canvas> ().worldCamera = camera_;
				}

				if (MiniGame != null) {
						MiniGame.GetComponent<Canvas> ().worldCamera = camera_;
				}


		}

		void Awake ()
		{
				// Caps the frame rate at 60.
				Application.targetFrameRate = 60;
		}
	
		protected virtual void Update ()
		{
				// Handles at most one response per interval. At 60 fps (deltaTime about 0.0167)
				// the timer is 0.1333 after eight frames, so the ninth frame dequeues, giving
				// about one message per 0.15 s.
				if (GlobalData.ListRespone.Count > 0) {
						if (timedelayRespone < responeWaittingTime) {
								timedelayRespone += Time.deltaTime;
						} else {
								timedelayRespone = 0;
								lock (GlobalData.ListRespone.SyncRoot) {
										pasterDataResponse ((IDictionary)GlobalData.ListRespone.Dequeue ());
								}
						}
				}
		}

		public void goToScecen (string scene)
		{
				// Resets the timer so the next scene waits a full interval before handling queued
				// responses.
				timedelayRespone = 0;
				SceneManager.LoadScene (scene);
		}

		public void showProgressLoading(string msg){
			// Cancels the previous auto-hide so a new message gets its own 15-second window.
			if(autoHideLoading!=null){
				StopCoroutine(autoHideLoading);
			}
			if(popupLoading!=null){
				popupLoading.SetActive(true);
				popupLoading.GetComponent<LoadingController>().Content.text = msg;
			}else{
				// First use: the popup prefab is created from Resources and kept across scene
				// loads.
				GameObject popup = (GameObject)Resources.Load("UI/PopUpLoading");
				popupLoading = (GameObject) Instantiate(popup);
				popupLoading.SetActive(true);
				popupLoading.GetComponent<LoadingController>().Content.text = msg;
				popupLoading.GetComponent<LoadingController>().ShowLoading(true);
				if(popupLoading.GetComponent<CanvasGroup>() != null) {
					popupLoading.GetComponent<CanvasGroup>().alpha = 1;
				}
				DontDestroyOnLoad(popupLoading);
			}
			autoHideLoading = StartCoroutine(AutoHideLoadingProgress());
			
		}
		
		public void hideProgressLoading(){
			if(autoHideLoading!=null){
				StopCoroutine(autoHideLoading);
			}
			if(popupLoading!=null){
				// ShowLoading(false) lets the popup hide over the 0.5 s before Destroy removes it;
				// afterwards the static field reads as null in Unity, so the next show creates it
				// again.
				popupLoading.GetComponent<LoadingController>().ShowLoading(false);
				Destroy(popupLoading ,0.5f);
			}
		}
		
		/// <summary>
		/// Hides the loading popup after 15 seconds if nothing else has hidden it.
		/// </summary>
		IEnumerator  AutoHideLoadingProgress(){	
			yield return new WaitForSeconds(15f);
			if(popupLoading!=null){
				popupLoading.GetComponent<LoadingController>().ShowLoading(false);
				Destroy(popupLoading ,0.5f);
			}
		}

		
		
		public void showNotificationmsg(string msg){
			// Makes sure the UI prefab lookup is ready; each call creates a new popup, and none is
			// kept across scene loads.
			GameUIInstance.InitInstance();
			GameObject PopUp = (GameObject)Instantiate(GameUIInstance.GetNotificationOutGame());	
			PopUp.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().setNotificationText(msg);
			PopUp.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
		}

		/// <summary>
		/// The short wait gives the disconnect popup time to appear; then the socket is closed,
		/// LastChanelLogin is reset and saved, and the login scene loads.
		/// </summary>
		IEnumerator LogoutApp(){

			yield return 	new WaitForSeconds(0.10f);
			UDPConnection.getInstance ().disconnectServer ();
			appConfig.LastChanelLogin = 0;
			appConfig.SaveAppConfig();
			goToScecen("LoginScene");
		}
		
		public virtual void pasterDataResponse(IDictionary response){
				MPHelper.DebugLog("pasterDataResponse: "+(response));
				string mid = response["mid"].ToString();	
				// Any response counts as activity, so the ping timer restarts its full interval.
				pingServer.timeRemaining = AppConfig.PING_INTER_VAL;
				//disconnect with server
				if (int.Parse (mid) == MessageID.DIS_CONNECT_SERVER) {
						string msg = response ["error_msg"].ToString ();
						UnityMainThreadDispatcher.Instance().Enqueue (() => {
								GameObject PopUp = (GameObject)Instantiate (GameUIInstance.GetNotificationOutGame ());	
								PopUp.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().setNotificationText (msg);
								PopUp.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().showDialog (true);
								// The popup survives the switch to the login scene.
								DontDestroyOnLoad (PopUp);
								StartCoroutine (LogoutApp ());
						});
						return;
				}

				//get status respone
				int status = Convert.ToInt32 (response ["code"].ToString ());
				// Code 0 on any message but PING, and code 2 on any message, only hide the loading
				// popup and show the server text, then return without reaching the switch. Code 0
				// needs a non-empty msg; code 2 only needs msg to be non-null.
				if (status == 0 && int.Parse (mid) != MessageID.PING) {
						UnityMainThreadDispatcher.Instance().Enqueue (() => {
								hideProgressLoading ();
								if (response ["msg"] != null && response ["msg"].ToString ().Length > 0) {
									showNotificationmsg (response ["msg"].ToString ());
								}
						});
						return;
				} else if (status == 2) {
						UnityMainThreadDispatcher.Instance().Enqueue (() => {
								hideProgressLoading ();
								if (response ["msg"] != null) {
										showNotificationmsg (response ["msg"].ToString ());
								}
						});
						return;
				} else if (int.Parse (mid) != MessageID.PING) {
						UnityMainThreadDispatcher.Instance().Enqueue (() => {
								hideProgressLoading ();
						});
				}
			
				switch (int.Parse (mid)) {
				case MessageID.LOGIN:
						// The player object is reused if it exists, so login data fills the same
						// instance.
						if (myPlayer == null) {
								myPlayer = new UserModel ();
						}
						UnityMainThreadDispatcher.Instance().Enqueue (() => {
								myPlayer.PasterDataLogin (response);

						
								SceneManager.LoadScene ("HomeScene");

						});
						break;

				case MessageID.MATCH_NEW:
						// The new match is parsed off the main thread and stored in
						// GlobalData.newGame; this player is marked as owner before the scene
						// changes.
						Task.Run(() => { 
							NewGameModel matchGame = new NewGameModel ();
							matchGame.pasterData (response);
							GlobalData.newGame = matchGame;
							myPlayer.Owner = true;
						
							UnityMainThreadDispatcher.Instance().Enqueue (() => {
								if(loadSceneAsync!=null){
									loadSceneAsync.allowSceneActivation = true;
								}else{
									string scene = MPHelper.getNameScenePlay(appConfig.gameID);
									SceneManager.LoadScene (scene);
								}
							});
						},0);

						break;		
				case MessageID.MATCH_JOIN:
							Task.Run(() => { 
								//Popup Tai xiu
								if(response["v"]!=null && short.Parse(response["v"].ToString()) == 18){
									if (PopupTaiXiu != null) {
										UnityMainThreadDispatcher.Instance ().Enqueue (() => {
											PopupTaiXiu.GetComponent<CanvasManager>().Dialog.GetComponent<TaiXiuPopupController>().pasterDataResponse(response);
										});
									}
									return;
								}
								//Popup Tai xiu
								if(response["joinZone"] == null)return;
								MatchManager _matchManager = new MatchManager ();				
								_matchManager.pasterDataMatch (response);
								_matchManager.ReSortPlayer ();
							
								GlobalData.matchManager = _matchManager;
						

								UnityMainThreadDispatcher.Instance().Enqueue (() => {
									
									// Order matters: a different game id loads that game's scene
									// first, then a preloaded scene is activated and cleared, then
									// a Xi To table with game id 2 is redrawn in place if its view
									// controller is on this object, and anything else reloads the
									// play scene.
									if(_matchManager.GameId!=appConfig.gameID){	//Change game
										appConfig.gameID = _matchManager.GameId;
										string scene = MPHelper.getNameScenePlay(appConfig.gameID);
										SceneManager.LoadScene (scene);
									}else if (loadSceneAsync != null) {
										 loadSceneAsync.allowSceneActivation = true;
										loadSceneAsync = null;
									} else if(SceneManager.GetActiveScene().name == "Xi To" && _matchManager.GameId == 2){										
										PlayXiToViewController playXiToViewController = this.gameObject.GetComponent<PlayXiToViewController>();
										
										if(playXiToViewController!=null){
											playXiToViewController.ReDrawXiToGame(_matchManager);
										}else{
											string scene = MPHelper.getNameScenePlay(appConfig.gameID);
											SceneManager.LoadScene (scene);
										}
									}else{
										string scene = MPHelper.getNameScenePlay(appConfig.gameID);
										SceneManager.LoadScene (scene);
									}
								});
						},0);
						break;
				case MessageID.MATCH_JOIN_NEW:
						//load List Player Join
							Task.Run(() => { 
								// Ignored while game 18 is active; any other game is switched to
								// game 4, and its scene loads unless game 4 is already current.
								if(appConfig.gameID == 18)return;
									MatchManager _matchManager = new MatchManager ();	
							_matchManager.GameId = appConfig.gameID;
							_matchManager.PasterDataPhomJoin(response);
							_matchManager.ReSortPlayer ();			
							GlobalData.matchManager = _matchManager;
							
							
								UnityMainThreadDispatcher.Instance().Enqueue (() => {
									if(appConfig.gameID!=4){
										appConfig.gameID = 4;
										_matchManager.GameId = appConfig.gameID;
										string scene = MPHelper.getNameScenePlay(appConfig.gameID);
										SceneManager.LoadScene (scene);
									}else{
											if(loadSceneAsync!=null){
											loadSceneAsync.allowSceneActivation = true;
										}else{
											string scene = MPHelper.getNameScenePlay(appConfig.gameID);
											SceneManager.LoadScene (scene);
										}
									}
								});
						},0);
				
						break;
				case MessageID.INAPP_EXCHANGE_RATE:
						Task.Run(() => { 
							// x is optional; when present it sets percentSafe and msgEventSafe.
							if (response ["x"] != null) {
								string msgPercentSafe = response ["msg"].ToString ();
								float percentSafe = float.Parse (response ["x"].ToString ());
								appConfig.gameConFig.msgEventSafe = msgPercentSafe;
								appConfig.gameConFig.percentSafe = percentSafe;
							}
							
							UnityMainThreadDispatcher.Instance().Enqueue (() => {
								// The shop list is cleared even when list is missing, so it can
								// end up empty.
								ListShop.Clear ();
								if (response ["list"] == null) {
										return;
								}
								IList list = (IList)response ["list"];
								for (int i = 0; i < list.Count; i++) {
										IDictionary info = (IDictionary)list [i];
										ShopModel shopItem = new ShopModel ();
										shopItem.PasterDataInGame (info);
										ListShop.Add (shopItem);
								}
							
							});
						},0);
						break;
				case MessageID.ADD_MONEY:
						Task.Run(() => { 
								// Key 30 holds the new balance and replaces the stored money
								// rather than adding to it.
								long cash = long.Parse (response ["30"].ToString ());
								string msg = response ["msg"].ToString ();
						
								UnityMainThreadDispatcher.Instance().Enqueue (() => {
										myPlayer.Money = cash;
								
										showNotificationmsg (msg);
										//update UI
										if (PopupMoney != null) {

												// Tells an open shop popup that the top-up
												// succeeded.
												PopupMoney.GetComponent<ShopController>().CardSuccess ();
										}
										if (PlayerUI != null && myPlayer != null) {
												PlayerUI.GetComponent<OutGamePlayerController> ().LoadPlayerData (myPlayer);
										}
								
								});
						},0);
						break;
				case MessageID.FREE_COIN:
						// Unlike ADD_MONEY, this is parsed directly inside the main-thread action.
						UnityMainThreadDispatcher.Instance().Enqueue (() => {
								long cash = long.Parse (response ["30"].ToString ());
								myPlayer.Money = cash;
								string msg = response ["msg"].ToString ();
								
								showNotificationmsg (msg);
								//update UI
								if (PlayerUI != null && myPlayer != null) {
										PlayerUI.GetComponent<OutGamePlayerController> ().LoadPlayerData (myPlayer);
								}
						});

						break;
				case MessageID.MONEY_NOTIFICATION:		//add money apple
						Task.Run(() => { 
								// Key 5 holds the new balance and key 6 the amount added; the
								// message appears only when topController has a PlayerUI.
								long cash = long.Parse (response ["5"].ToString ());
								long MoneyAdd = long.Parse (response ["6"].ToString ());
						
								UnityMainThreadDispatcher.Instance().Enqueue (() => {
										myPlayer.Money = cash;
										if (topController.PlayerUI != null && myPlayer != null) {
												topController.PlayerUI.GetComponent<OutGamePlayerController> ().UpdatePlayerMoney (myPlayer);
										

												showNotificationmsg ("Bạn đã nạp " + MPHelper.FormatGameMoney (MoneyAdd) + " " + appConfig.gameConFig.Currency + " thành công. Số dư hiện tại là " + MPHelper.FormatGameMoney (cash) + " " + appConfig.gameConFig.Currency);
												
										}

								
								});
						},0);
								break;
				case MessageID.NOTIFI_CASH_OUT:
						if (response ["msg"] != null) {
								appConfig.gameConFig.CashOutText = response ["msg"].ToString ();
						}
						break;
		//TAI XIU
				case MessageID.TAI_XIU_BET:
				case MessageID.TAI_XIU_GET_POKER:
				case MessageID.TAI_XIU_END_BET:
				case MessageID.TOP_USER_IN_GAME:
				case MessageID.HISTORY_TAI_XIU:
				case MessageID.MATCH_CANCEL:
				case MessageID.TAI_XIU_MATCH_INFO:
						// These TaiXiu messages reach the popup only while it exists and is
						// active; otherwise they are dropped.
						if (PopupTaiXiu != null && PopupTaiXiu.activeSelf) {
							UnityMainThreadDispatcher.Instance().Enqueue (() => {
								PopupTaiXiu.GetComponent<CanvasManager>().Dialog.GetComponent<TaiXiuPopupController>().pasterDataResponse(response);
							});
						} 
						break; 
				case MessageID.TAI_XIU_END_MATCH:	// Start game / or show cho dat
						// When the popup is not showing, key 5 is read as the new balance and only
						// the money display is updated.
						if (PopupTaiXiu != null && PopupTaiXiu.activeSelf) {
								UnityMainThreadDispatcher.Instance().Enqueue (() => {
									PopupTaiXiu.GetComponent<CanvasManager>().Dialog.GetComponent<TaiXiuPopupController>().pasterDataResponse(response);
								});
						} else {
								long money = long.Parse (response ["5"].ToString ());
								UnityMainThreadDispatcher.Instance().Enqueue (() => {
										myPlayer.Money = money;
										if (topController.PlayerUI != null && myPlayer != null) {
												topController.PlayerUI.GetComponent<OutGamePlayerController> ().UpdatePlayerMoney (myPlayer);
										}
								});
						}
						break;
				case MessageID.TAI_XIU_DETAIL_MATCH:
						if (MiniGame != null) {
								 // Called directly, without the dispatcher.
								 MiniGame.GetComponent<MinigameComponent>().PasterDataTimeTaiXiu(response);
						}
						break;
					
					

				}
		}
		
		public virtual void BackAction(){
				goToScecen("HomeScene");	
		}

				void OnApplicationQuit(){
					UDPConnection.getInstance ().disconnectServer ();
				}
		
		public void OutGameAction(int _action){
				// The int comes from UI bindings and is cast to GameTagAction; TagNotification
				// does nothing.
				GameTagAction action = (GameTagAction)_action;
				Debug.Log("_action === " + _action);
				switch (action) {
				case GameTagAction.TagTop:
						goToScecen("TopScene");
						break;
				case GameTagAction.TagSetting:
						GameObject popupSetting = (GameObject)Instantiate(GameUIInstance.GetPopupSetting());	
						popupSetting.SetActive(true);
						DialogManager dialog = popupSetting.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>();
						dialog.showDialog(true);
						break;
				case GameTagAction.TagNotification:
						break;
				case GameTagAction.TagMoney:
						MoneyPopupAction();
						break;
				case GameTagAction.TagMessages:		
						// Messages and Friends open the same scene; MsgTab chooses the tab it
						// opens on.
						appConfig.MsgTab = true;
						goToScecen("Friends");
						break;
				case GameTagAction.TagFriends:
						appConfig.MsgTab = false;
						goToScecen("Friends");
						break;
				case GameTagAction.TagFreeChip:						
						goToScecen("LuckySpinScene");
						break;
				case GameTagAction.TagFacebookFanpage:
						// Gated on the gameConFig.CashOut flag; when it is false a notice is shown
						// instead.
						if (!appConfig.gameConFig.CashOut) {
								showNotificationmsg("Tính năng đang phát triển.");
								return;
						}
						StartCoroutine(OpenFacebookPage());
						break;
				case GameTagAction.TagEvent:
						goToScecen("EventScene");
						break;
				case GameTagAction.TagCashOut:
						// Needs a balance of at least 20000: 19999 shows the notice, 20000 opens
						// CashOut.
						if (myPlayer.Money < 20000) {
								showNotificationmsg("Bạn cần 20.000 " + appConfig.gameConFig.Currency + " để vào shop.");
								return;
						}
						goToScecen("CashOut");
						break;
				case GameTagAction.TagMyProfile:
						goToScecen("Profile");
						break;					
				}
		}
		
		/// <summary>
		/// Tries the app link first; if OnApplicationPause sets leftApp within one second, the web
		/// page is skipped, otherwise the browser link is opened.
		/// </summary>
		IEnumerator OpenFacebookPage(){
				yield return true;
				leftApp = false;

				Application.OpenURL("fb://page/000000000000000");
				yield return new WaitForSeconds(1f);
				if (leftApp) {
						leftApp = false;
				} else {
						Application.OpenURL("https://www.facebook.com/examplegame.page");
				}
		}

		bool leftApp = false;
		void OnApplicationPause (){
			leftApp = true;
		}

		void UpdateMoneyIap(IDictionary respone){
			// Code 1 is treated as success and updates money when a money field is present; any
			// other code only shows msg.
			int code = short.Parse (respone ["code"].ToString ());
			
			if (code == 1) {
				string msg = respone ["msg"].ToString ();
				
				showNotificationmsg (msg);
				if (respone ["money"] != null) {
					long money = long.Parse (respone ["money"].ToString ());
					myPlayer.Money = money;
					// update UI user
					if (PlayerUI != null) {
						PlayerUI.GetComponent<OutGamePlayerController> ().LoadPlayerData (myPlayer);
					}
				}
			} else {
				string msg = respone ["msg"].ToString ();
				showNotificationmsg (msg);
			}
		}
		/// <summary>
		/// Callable from any thread, since the update runs through the main-thread dispatcher.
		/// </summary>
		public void PasterDataIapMoney(IDictionary respone){
			UnityMainThreadDispatcher.Instance().Enqueue (() => {
				UpdateMoneyIap(respone);
			});
		}
		public void MoneyPopupAction(){
			// Created once and kept across scene loads; later calls reshow the same popup.
			if(PopupMoney == null){
				PopupMoney = (GameObject)Instantiate(GameUIInstance.GetPopUpMoney());
				DontDestroyOnLoad(PopupMoney);
			}
			PopupMoney.SetActive(true);
			PopupMoney.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
		}

		public IEnumerator PlaySoundWithLoop(string sound, int loop, float delay){			
			// Plays the clip loop times with delay seconds after each; loop 3 and delay 0.5 play
			// at 0, 0.5 and 1.0 s, and loop 0 plays nothing.
			for(int i =0 ; i< loop; i++){
				AudioClip playSound = Resources.Load<AudioClip>("Sound/"+sound);
				AudioSource.PlayClipAtPoint(playSound, new Vector3(0f,0f,-10f), 1f);
				yield return new WaitForSeconds( delay );
			}
		}

		public IEnumerator WaitForHttpRequest (JSONObject form)
		{
				string _request = RequestDataModel.GetStringHttpRequest(form);
				Debug.Log("Http Respones: "+_request);
				// The request is the HTTP base URL plus the query string built from form.
				WWW postRequest = new WWW(AppConfig.SERVER_URL_HTTP+_request);
				// Wait for the request to complete
				while (!postRequest.isDone && postRequest.error == null) {
						yield return null;
				}

				hideProgressLoading ();

				// Check if there was an error
				if (postRequest.error == null) {
						// Print results	
						Debug.Log ("WWW Ok!: " + postRequest.text);
						// The parsed reply goes into the same queue Update drains, so HTTP replies
						// go through pasterDataResponse like socket messages.
						IDictionary resData = (IDictionary)Json.Deserialize(postRequest.text);
						
						lock (GlobalData.ListRespone )
						{
								GlobalData.ListRespone.Enqueue (resData);
						}
				} else {
						// Print error
						Debug.Log ("WWW Error: " + postRequest.error);
						showNotificationmsg("Có lỗi xảy ra, vui lòng thử lại sau.");
						hideProgressLoading ();
				}
				postRequest.Dispose ();
		}

		// Invited
		public void showPopupInvited(InvitedModel _invited){
				// Invites are ignored while appConfig.Invited is off; the first one creates and
				// shows the popup, and later ones go to the same popup while it exists.
				if (!appConfig.Invited) {
						return;
				}
				if (PopupInvited == null) {
						PopupInvited = Instantiate(Resources.Load("UI/Popup Invited Play")) as GameObject;
						PopupInvited.GetComponent<CanvasManager> ().Dialog.GetComponent<DialogManager> ().showDialog (true);
						PopupInvited.GetComponent<InvitedController> ().ReviceInvited (_invited);

				} else {
						PopupInvited.GetComponent<InvitedController> ().ReviceInvited (_invited);
				}
		}

		//Thong bao mang cham
		public void ShowNotifiSlowNetwork(int _ping){
				// The message includes the ping in milliseconds, and the popup removes itself
				// after 3 seconds.
				GameObject prefabs = Resources.Load("UI/NotifiSlowNetWork") as GameObject;
				GameObject PopUp = (GameObject)Instantiate(prefabs);	
				PopUp.GetComponent<DialogManager>().contentText.text = "Kết nối mạng chậm("+_ping+"ms), vui lòng kiểm tra lại kết nối của bạn";
				Destroy (PopUp, 3f);
		}

		public void TaiXiuAction(){
				if(PopupTaiXiu != null){
						// Any open TaiXiu popup is replaced by a new one, which is bound to this
						// scene's camera and kept across scene loads.
						Destroy(PopupTaiXiu);
				}
				appConfig.TaiXiuPopup = true;
				GameObject prefabs = Resources.Load("UI/PopupTaiXiu") as GameObject;	
				PopupTaiXiu = (GameObject)Instantiate(prefabs);	
				PopupTaiXiu.SetActive(true);
				PopupTaiXiu.GetComponent<Canvas>().worldCamera = camera_;
				PopupTaiXiu.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
				DontDestroyOnLoad (PopupTaiXiu);
		}		
		
}
