/*
 * Drives the Tai Xiu betting popup by turning server responses into model state and on-screen
 * labels, counters, dice, win animations and round history. pasterDataResponse is the single entry
 * point for replies: it picks a branch by message id, parses the payload (sometimes on a worker
 * task), and queues every Unity object change onto the main-thread dispatcher. Button handlers
 * send join, bet and quit requests and keep the local keypad entry in BetTaiClient or
 * BetXiuClient. _TaiXiuModel.MatchStatus links the two sides. Responses set it to 1 while waiting
 * for a round and to 2 while betting is open, and the bet inputs check it before sending anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TaiXiuPopupController : MonoBehaviour
{
    private int None = 0;
	
	# region Culumn
	[SerializeField]
	private Text MatchID;

	[SerializeField]
	private Text NumbTaiPlayer;

	[SerializeField]
	private Text NumbXiuPlayer;

	[SerializeField]
	private Text TotalBetTai;

	[SerializeField]
	private Text TotalBetXiu;

	[SerializeField]
	private Text BetTai;

	[SerializeField]
	private Text BetXiu;

	[SerializeField]
	private Text BetTaiClient;

	[SerializeField]
	private Text BetXiuClient;

	[SerializeField]
	private GameObject Loading;
	# endregion

	#region ui
	[SerializeField] private GameObject CounterTimeWaiting;
	[SerializeField] private GameObject CounterGameTime;

	[SerializeField]
	private GameObject KetQua;

	[SerializeField]
	private GameObject XiNgau1;

	[SerializeField]
	private GameObject XiNgau2;

	[SerializeField]
	private GameObject XiNgau3;

	/// <summary>
	/// Dice face sprites assigned in the inspector; the dice themselves are drawn through the
	/// XiNgau component in ShowXiNgau.
	/// </summary>
	[SerializeField]
	private Sprite[] ListSpriteDice; 

	[SerializeField]
	private GameObject PotTai;

	[SerializeField]
	private GameObject PotXiu;

	[SerializeField]
	private GameObject WinTai;

	[SerializeField]
	private GameObject WinXiu;

	[SerializeField]
	private GameObject HistoryList;

	/// <summary>
	/// Template that UpdateHistoryMatch clones for each finished round; clones are parented under
	/// HistoryList.
	/// </summary>
	[SerializeField]
	private GameObject ItemHistoryXD;
	
	/// <summary>
	/// Template cloned by ShowNotificatonOnGame for each message; the template stays in place and
	/// copies go under its parent.
	/// </summary>
	[SerializeField]
	private GameObject notification;

	[SerializeField]
	private GameObject _selectBetView;

	/// <summary>
	/// Template for the floating win or loss amount that showWinMoney clones and destroys after 3
	/// seconds.
	/// </summary>
	[SerializeField]
	private GameObject _WinText;

	[SerializeField]
	private GameObject QuickMoney;

	[SerializeField]
	private GameObject HandMoney;

	[SerializeField]
	private GameObject BtnOtherNumber;

	[SerializeField]
	private GameObject PopupHelp;

	[SerializeField]
	private GameObject PopupTop;

	[SerializeField]
	private GameObject PopupHistory;

	[SerializeField]
	private ScrollRect scrollResultMatch;

    [SerializeField]
    private GameObject TaiAnim;

    [SerializeField]
    private GameObject XiuAnim;
	#endregion

    [SerializeField]
    private Image _selectTaiBg;

    [SerializeField]
    private Image _selectXiuBg;

	/// <summary>
	/// Tai and Xiu are the side codes compared against the server's winning side and stored in
	/// isBet. time_wait and _GameTime are the waiting and betting countdown lengths in seconds;
	/// Start can replace both. minbet is the chip amount sent by SelectBetView and changed by
	/// selectBetAction.
	/// </summary>
	private int Tai = 1; private int Xiu = 2; private int time_wait = 10;
	/// <summary>
	/// _lastHistoryItem holds the newest history entry so that UpdateHistoryMatch can unselect it
	/// when a newer one is added.
	/// </summary>
	private int _GameTime = 30; private int minbet = 100; private GameObject _lastHistoryItem;

	/// <summary>
	/// Holds the side of the last confirmed bet (Tai or Xiu), or 0 after a new round starts.
	/// </summary>
	private int isBet = 0;
	/// <summary>
	/// Side chosen for keypad entry: 1 for Tai, -1 for Xiu, 0 for none. FooterBetAction multiplies
	/// the typed amount by it to sign the bet.
	/// </summary>
	private int currentBet = 0;
	/// <summary>
	/// Reset to 0 whenever the keypad entry is cleared. FooterBetAction case 3 plays the fold sound
	/// only when it is above 0.
	/// </summary>
	private int curTotalBet = 0;
	/// <summary>
	/// Not created in this class, yet every response handler and button action dereferences it, so
	/// it must be assigned before any of them run.
	/// </summary>
	[HideInInspector]
	public TaiXiuModel _TaiXiuModel;

    [SerializeField]
    private GameObject chipMove;

    /// <summary>
    /// One-shot guard so that SelectBetView sends a rejoin request only once while no match id is
    /// known.
    /// </summary>
    private bool isReloadGame = false;

	void Start()
	{
        // The join request goes out 0.75 s later. The timing override below therefore runs before
        // the request is sent.
        StartCoroutine(JoindGame());
		// Server-supplied timings replace the 30 s and 10 s defaults only when a positive game
		// time is present.
		if(GlobalData.TaiXiuTime != null && GlobalData.TaiXiuTime.GameTime >0)
		{
			_GameTime = GlobalData.TaiXiuTime.GameTime;
			time_wait = GlobalData.TaiXiuTime.EndTime;
		}
	}

    IEnumerator JoindGame()
    {
        yield return new WaitForSeconds(0.75f);
        // The same join request is sent again by SelectBetView when no match id has arrived.
        UDPConnection.getInstance().sendRequest(RequestDataModel.JoinGameTaiXiu(true, String.Empty, 18, String.Empty));
    }

	public void ShowLoadingInGame(bool show)
	{
		Loading.SetActive(show);
	}
	/// <summary>
	/// Rebuilds the whole popup from _TaiXiuModel after a join. Status 1 shows the waiting
	/// countdown. Any other status shows the game countdown and asks for match info, whose reply
	/// can replay the last win animation.
	/// </summary>
	private void LoadTaiXiuUI()
	{
		if (_TaiXiuModel.MatchStatus == 1)
		{
			CounterTimeWaiting.SetActive(true);
			CounterTimeWaiting.GetComponent<CounterLabel>().CounterToGameStart(_TaiXiuModel.TimeRemain);

			CounterGameTime.GetComponent<CounterLabel>().CounterTime.text = "--:--";
			ShowNotificatonOnGame("Chờ ván mới bắt đầu.");
		}
		else
		{
			CounterGameTime.SetActive(true);
			CounterTimeWaiting.SetActive(false);
			CounterGameTime.GetComponent<CounterLabel>().CounterToGameStart(_TaiXiuModel.TimeRemain);

			CounterTimeWaiting.GetComponent<CounterLabel>().CounterTime.text = "--:--";
			ShowNotificatonOnGame("Trận đấu đang diễn ra, mời đặt cược.");

			UDPConnection.getInstance().sendRequest(RequestDataModel.TaiXiuMatchInfo(_TaiXiuModel.MatchID));
		}

		NumbTaiPlayer.text = _TaiXiuModel.NumbTai.ToString();
		NumbXiuPlayer.text = _TaiXiuModel.NumbXiu.ToString();

		TotalBetXiu.text = MPHelper.FormatGameMoney(_TaiXiuModel.TotalXiuBet);
		TotalBetTai.text = MPHelper.FormatGameMoney(_TaiXiuModel.TotalTaiBet);

		BetTai.text = MPHelper.FormatGameMoney(_TaiXiuModel.TaiBet);
		BetXiu.text = MPHelper.FormatGameMoney(_TaiXiuModel.XiuBet);

		MatchID.text = "#"+_TaiXiuModel.MatchNumb.ToString();

		PopupHistory.GetComponent<HistoryTXController>().MatchID = _TaiXiuModel.MatchID;

		// The history arrives as "#"-separated side codes, for example "1#2#2". Each code starts
		// its own UpdateHistoryMatch coroutine, and each of those waits 3 s before adding its
		// item.
		if (_TaiXiuModel.History.Length > 0)
		{
			string[] separator = { "#" };
			string[] vals = _TaiXiuModel.History.Split(separator, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < vals.Length; i++)
			{
				StartCoroutine(UpdateHistoryMatch(short.Parse(vals[i])));
			}
			// The string is cleared so that a later call does not add the same rounds to the
			// history strip again.
			_TaiXiuModel.History = String.Empty;
		}
	}

	/// <summary>
	/// Hides the loading overlay for every reply, then handles only replies whose code is nonzero.
	/// Parsing on worker tasks touches only the model. Labels and GameObjects change only inside
	/// Enqueue callbacks, which run on Unity's main thread.
	/// </summary>
	public void pasterDataResponse (IDictionary response) {
		if(Loading!= null)
		{
			UnityMainThreadDispatcher.Instance().Enqueue(() => {
			Loading.SetActive(false);
			});
		}
		
		string mid = "";
		int code;
		mid = response ["mid"].ToString ();
		code = Convert.ToInt32(response ["code"].ToString ());

		if(code == 0) return;
		
		switch (Int32.Parse(mid)) {
			case MessageID.MATCH_JOIN:
			{
				// Payload fields used here: "8" is the match id, "e" the status, "f" the seconds
				// left, "h" the round number, "c" the player's signed stake, and "a" and "b" the
				// per-side "count#total" strings. The values are parsed off the main thread.
				BeardedManStudios.Threading.Task.Run(() => {
					_TaiXiuModel.MatchID = response ["8"].ToString ();
					_TaiXiuModel.MatchStatus = short.Parse(response ["e"].ToString ());
					string playerTai = response ["a"].ToString ();
					string playerXiu = response ["b"].ToString ();

					_TaiXiuModel.History = response ["d"].ToString ();

					int MoneyBet = Int32.Parse (response ["c"].ToString ());
					_TaiXiuModel.TimeRemain = short.Parse(response ["f"].ToString ());
					if(response["h"]!= null)
					{
						_TaiXiuModel.MatchNumb = short.Parse(response ["h"].ToString ());
					}
					long v2 = 1;
					if(response["g"]!= null)
					{
						v2 = short.Parse(response ["g"].ToString ());
					}

					
					string[] separator = {"#"};

					// The stake's sign picks the side. For example, 500 sets TaiBet to 500 and
					// XiuBet to 0, while -500 sets XiuBet to 500 and TaiBet to 0.
					if(MoneyBet > 0)
					{
						_TaiXiuModel.TaiBet = MoneyBet;
						_TaiXiuModel.XiuBet = 0;
					}
					else
					{
						_TaiXiuModel.XiuBet = - 1 * MoneyBet;
						_TaiXiuModel.TaiBet = 0;
					}

					// The model changes only when the split gives exactly two parts. For example,
					// "12#350000" gives 12 players and 350000 in total; any other shape keeps the
					// previous values.
					string[] vals = playerTai.Split(separator, StringSplitOptions.RemoveEmptyEntries);
					if( vals.Length == 2)
					{
						_TaiXiuModel.NumbTai = Int32.Parse(vals[0]);
						_TaiXiuModel.TotalTaiBet = Double.Parse(vals[1]);
					}
					string[] vals1 = playerXiu.Split(separator, StringSplitOptions.RemoveEmptyEntries);
					if( vals1.Length == 2)
					{
						_TaiXiuModel.NumbXiu = Int32.Parse(vals1[0]);
						_TaiXiuModel.TotalXiuBet = Double.Parse(vals1[1]);
					}
					UnityMainThreadDispatcher.Instance().Enqueue(() => {
						LoadTaiXiuUI();
						if (_TaiXiuModel.MatchStatus == 1)
						{
							CounterTimeWaiting.SetActive(true);
							CounterTimeWaiting.GetComponent<CounterLabel>().CounterToGameStart(_TaiXiuModel.TimeRemain);
							ShowNotificatonOnGame("Chờ bắt đầu trận mới.");
						}
						else
						{
							CounterTimeWaiting.SetActive(false);
							CounterGameTime.SetActive(true);
							CounterGameTime.GetComponent<CounterLabel>().CounterToGameStart(_TaiXiuModel.TimeRemain);
							ShowNotificatonOnGame("Trận đấu đang diễn ra, mời đặt cược.");
						}
						
						// The mini game counter, when one exists, gets the same remaining time and
						// status so both displays count down together.
						if(BaseGameController.MiniGame != null)
						{
							BaseGameController.MiniGame.GetComponent<MinigameComponent>().SetCounterTime(_TaiXiuModel.TimeRemain,_TaiXiuModel.MatchStatus);
						}
					});
				}, 0);
			}
            break;
			// Starts a betting round: status 2, a fresh _GameTime countdown, local entries and
			// player counts set to zero, and the previous result panel hidden.
			case MessageID.TAI_XIU_GET_POKER:
			{
        		_TaiXiuModel.MatchStatus = 2;
				isBet = 0;
				_TaiXiuModel.TimeRemain = _GameTime;

				UnityMainThreadDispatcher.Instance().Enqueue(() => {
					curTotalBet = 0;
					BetTaiClient.text = "0";
					BetXiuClient.text = "0";
					NumbTaiPlayer.text = "0";
					NumbXiuPlayer.text = "0";
					CounterGameTime.SetActive(true);
					CounterGameTime.GetComponent<CounterLabel>().CounterToGameStart(_TaiXiuModel.TimeRemain);
					CounterTimeWaiting.GetComponent<CounterLabel>().CounterTime.text = "--:--";
					CounterTimeWaiting.SetActive(false);
					KetQua.SetActive(false);
					ShowNotificatonOnGame("Trận đấu bắt đầu, mời đặt cược.");

					if(response ["a"] != null)
					{
						_TaiXiuModel.MatchNumb = short.Parse(response ["a"].ToString ());
						MatchID.text = "#"+ _TaiXiuModel.MatchNumb.ToString();
					}

					// The previous round's win highlight and animations are switched off 0.75 s
					// after the round starts.
					StartCoroutine(delay(0.75f,()=>{
						WinTai.GetComponent<Animator>().enabled = false;
						WinXiu.GetComponent<Animator>().enabled = false;
						WinTai.GetComponent<Image>().enabled = false;
						WinXiu.GetComponent<Image>().enabled = false;
						TaiAnim.SetActive(false);
						XiuAnim.SetActive(false);
					}));

					// Match info is requested as soon as the round starts. Its reply may replay a
					// win animation 3 s later.
					UDPConnection.getInstance().sendRequest(RequestDataModel.TaiXiuMatchInfo(_TaiXiuModel.MatchID));
				});
			}
            break;
			// Confirms a bet. "a" is the player's signed stake on the side just bet, "b" and "c"
			// are the per-side "count#total" strings, and "5" is the player's cash balance.
			case MessageID.TAI_XIU_BET:
			{
				BeardedManStudios.Threading.Task.Run(() => {
				int moneyBet = Int32.Parse(response ["a"].ToString());
				// The sign of "a" decides which of TaiBet or XiuBet is updated. The other side
				// keeps its earlier value.
				if(moneyBet > 0)
				{
					isBet = Tai;
					_TaiXiuModel.TaiBet = moneyBet;
				}
				else
				{
					_TaiXiuModel.XiuBet = moneyBet * -1;
					isBet = Xiu;
				}
				string playerTai = response ["b"].ToString ();
				string playerXiu = response ["c"].ToString ();

				
				string[] separator = {"#"};

				string[] vals = playerTai.Split(separator, StringSplitOptions.RemoveEmptyEntries);
				if( vals.Length == 2)
				{
					_TaiXiuModel.NumbTai = Int32.Parse(vals[0]);
					_TaiXiuModel.TotalTaiBet = Double.Parse(vals[1]);
				}
				string[] vals1 = playerXiu.Split(separator, StringSplitOptions.RemoveEmptyEntries);
				if( vals1.Length == 2)
				{
					_TaiXiuModel.NumbXiu = Int32.Parse(vals1[0]);
					_TaiXiuModel.TotalXiuBet = Double.Parse(vals1[1]);
				}

				UnityMainThreadDispatcher.Instance().Enqueue(() => {
					NumbTaiPlayer.text = _TaiXiuModel.NumbTai.ToString();
					NumbXiuPlayer.text = _TaiXiuModel.NumbXiu.ToString();

					TotalBetXiu.text = MPHelper.FormatGameMoney(_TaiXiuModel.TotalXiuBet);
					TotalBetTai.text = MPHelper.FormatGameMoney(_TaiXiuModel.TotalTaiBet);

					BetTai.text = MPHelper.FormatGameMoney(_TaiXiuModel.TaiBet);
					BetXiu.text = MPHelper.FormatGameMoney(_TaiXiuModel.XiuBet);

					// This balance update runs inside the main-thread callback, after the labels
					// are refreshed.
					long cash = long.Parse(response ["5"].ToString ());
					BaseGameController.myPlayer.Money = cash;
					if(BaseGameController.topController.PlayerUI != null && BaseGameController.myPlayer!= null)
					{
						BaseGameController.topController.PlayerUI.GetComponent<OutGamePlayerController>().UpdatePlayerMoney(BaseGameController.myPlayer);
					}
				});
				}, 0);
			}
            break;
			// Closes betting: status returns to 1, and the parsed end-bet model supplies the final
			// totals, the player's stake and any refund.
			case MessageID.TAI_XIU_END_BET:
			{
				_TaiXiuModel.MatchStatus = 1;
                TaiXiuEndBetModel _endBetModel = new TaiXiuEndBetModel();
                _endBetModel.PasterData(response);
				UnityMainThreadDispatcher.Instance().Enqueue(() => {

                    // A nonzero MoneyReject is shown 2 s later through showWinMoney, with the same
                    // plus or minus formatting as a win. The cash balance is refreshed at the same
                    // time.
                    if (_endBetModel.MoneyReject != 0)
                    {
                        StartCoroutine(showWinMoney((long)_endBetModel.MoneyReject));

                        // A remaining stake of zero means the whole bet was refunded, so both
                        // stakes are cleared before the signed MoneyBet is applied below.
                        if (_endBetModel.MoneyBet == 0)
                        {
                            _TaiXiuModel.TaiBet = 0;
                            _TaiXiuModel.XiuBet = 0;
                        }

                        BaseGameController.myPlayer.Money = _endBetModel.Cash;
                        ShowNotificatonOnGame("Kết thúc đặt cược, nhà cái trả lại " + MPHelper.FormatGameMoney(_endBetModel.MoneyReject) + " " + BaseGameController.appConfig.gameConFig.Currency);

                        if (BaseGameController.topController.PlayerUI != null)
                        {
                            BaseGameController.topController.PlayerUI.GetComponent<OutGamePlayerController>().UpdatePlayerMoney(BaseGameController.myPlayer);

                        }
                    }
                    else
                    {
                        ShowNotificatonOnGame("Kết thúc đặt cược, nhà cái cân cửa.");
                    }

					_TaiXiuModel.NumbTai = _endBetModel.NumbTaiBet;
					_TaiXiuModel.NumbXiu = _endBetModel.NumbXiuBet;
					_TaiXiuModel.TotalTaiBet = _endBetModel.TotalTaiBet;
					_TaiXiuModel.TotalXiuBet = _endBetModel.TotalXiuBet;
					
					// A positive stake goes to TaiBet. Zero or a negative stake sets XiuBet to its
					// absolute value, so zero leaves both stakes at 0.
					if(_endBetModel.MoneyBet > 0)
					{
						_TaiXiuModel.TaiBet = _endBetModel.MoneyBet;
					}
					else
					{
						_TaiXiuModel.XiuBet = -_endBetModel.MoneyBet;
					}
					
					// The game counter now counts down time_wait, the pause before the next round.
					CounterGameTime.GetComponent<CounterLabel>().CounterToGameStart(time_wait);

					NumbTaiPlayer.text = _TaiXiuModel.NumbTai.ToString();
					NumbXiuPlayer.text = _TaiXiuModel.NumbXiu.ToString();

					TotalBetXiu.text = MPHelper.FormatGameMoney(_TaiXiuModel.TotalXiuBet);
					TotalBetTai.text = MPHelper.FormatGameMoney(_TaiXiuModel.TotalTaiBet);

					BetTai.text = MPHelper.FormatGameMoney(_TaiXiuModel.TaiBet);
					BetXiu.text = MPHelper.FormatGameMoney(_TaiXiuModel.XiuBet);
					curTotalBet = 0;
					BetTaiClient.text = "0";
					BetXiuClient.text = "0";
				});
			}
            break;
			// Ends the round. The model totals are set to zero at once, but the labels keep the
			// final numbers until the 5 s delayed refresh at the end of this case. "a" holds the
			// dice as "d#d#d", "b" the winning side, "c" the signed winnings, and "5" the cash
			// balance.
			case MessageID.TAI_XIU_END_MATCH:
			{
				BeardedManStudios.Threading.Task.Run(() => {
				_TaiXiuModel.TotalTaiBet = 0;
				_TaiXiuModel.TotalXiuBet = 0;
				_TaiXiuModel.TaiBet = 0;
				_TaiXiuModel.XiuBet = 0;

				_TaiXiuModel.NumbTai = 0;
				_TaiXiuModel.NumbXiu = 0;
				_TaiXiuModel.MatchStatus = 1;

				long cash = long.Parse(response ["5"].ToString ());
				string results = response ["a"].ToString ();
				long winMoney = long.Parse(response ["c"].ToString ());

				int winSide = short.Parse(response ["b"].ToString ());

				UnityMainThreadDispatcher.Instance().Enqueue(() => {
					curTotalBet = 0;
					BetTaiClient.text = "0";
					BetXiuClient.text = "0";

					CounterTimeWaiting.SetActive(true);
					CounterTimeWaiting.GetComponent<CounterLabel>().CounterToGameStart(time_wait);
					CounterGameTime.SetActive(false);
					KetQua.SetActive(true);

					string[] separator = {"#"};
					string[] vals = results.Split(separator, StringSplitOptions.RemoveEmptyEntries);
					// The dice and the win animation appear only when exactly three dice values
					// arrive.
					if(vals.Length == 3) 
					{
						ShowXiNgau(XiNgau1,Int16.Parse(vals[0]));
						ShowXiNgau(XiNgau2,Int16.Parse(vals[1]));
						ShowXiNgau(XiNgau3,Int16.Parse(vals[2]));

						if (winSide == Tai)
						{
							StartCoroutine(delay(2f,()=>{
								WinTai.GetComponent<Animator>().enabled = true;
								WinXiu.GetComponent<Animator>().enabled = false;
                                TaiAnim.SetActive(true);
                                XiuAnim.SetActive(false);
								// If the status has left 1 by the time the 2 s delay ends, a new
								// round has begun. The highlight that was just turned on is
								// switched off again, so it does not carry into the new round.
								if (_TaiXiuModel.MatchStatus != 1)
								{
									WinTai.GetComponent<Image>().enabled = false;
									WinTai.GetComponent<Animator>().enabled = false;
                                    TaiAnim.SetActive(false);
                                    XiuAnim.SetActive(false);
                                }
							}));
						}
						else if (winSide == Xiu)
						{
							StartCoroutine(delay(2f,()=>{
								WinXiu.GetComponent<Animator>().enabled = true;
								WinTai.GetComponent<Animator>().enabled = false;
                                TaiAnim.SetActive(false);
                                XiuAnim.SetActive(true);
                                if (_TaiXiuModel.MatchStatus != 1)
								{
									WinXiu.GetComponent<Animator>().enabled = false;
									WinXiu.GetComponent<Image>().enabled = false;
								}
							}));
						}
					}

					BaseGameController.myPlayer.Money = cash;
					if(BaseGameController.topController.PlayerUI != null && BaseGameController.myPlayer!= null)
					{
						BaseGameController.topController.PlayerUI.GetComponent<OutGamePlayerController>().UpdatePlayerMoney(BaseGameController.myPlayer);
					}
                    // Both coroutines wait before acting: the amount appears after 2 s and the
                    // history item after 3 s, after the dice are shown.
                    StartCoroutine(showWinMoney(winMoney));
					StartCoroutine(UpdateHistoryMatch(winSide));

					// No side is selected in the next round until SelectBetView is pressed again.
					_selectTaiBg.enabled = false;
					_selectXiuBg.enabled = false;
					currentBet = 0;

					// After 5 s the labels show the zeroed totals that were set at the top of this
					// case.
					StartCoroutine(delay(5f,()=>{
						TotalBetXiu.text = MPHelper.FormatGameMoney(_TaiXiuModel.TotalXiuBet);
						TotalBetTai.text = MPHelper.FormatGameMoney(_TaiXiuModel.TotalTaiBet);

						BetTai.text = MPHelper.FormatGameMoney(_TaiXiuModel.TaiBet);
						BetXiu.text = MPHelper.FormatGameMoney(_TaiXiuModel.XiuBet);

						NumbTaiPlayer.text = _TaiXiuModel.NumbTai.ToString();
						NumbXiuPlayer.text = _TaiXiuModel.NumbXiu.ToString();
					}));
				});
				}, 0);
			}
            break;
			case MessageID.TOP_USER_IN_GAME:
			{
				break;
			}
			case MessageID.HISTORY_TAI_XIU:
			{
				// History replies are passed on only while the history popup is open. Otherwise
				// they are ignored.
				if(PopupHistory.activeSelf)
				{
					PopupHistory.GetComponent<HistoryTXController>().pasterDataResponse(response);
				}
				break;
			}
			case MessageID.TAI_XIU_MATCH_INFO:
			{
				// Match info may carry the winning side of the current match. It triggers the same
				// highlight 3 s later.
				short winSide = 0;
				
				if(response["a"] != null)
				{
					winSide = short.Parse(response["a"].ToString());
				}
				if (winSide == Xiu)
				{
					// This plays the same win animation as case 103, with a 3s delay. Neither
					// branch runs when "a" is missing (winSide stays 0).
					StartCoroutine(delay(3,()=>{
						WinTai.GetComponent<Animator>().enabled = false;
						WinXiu.GetComponent<Animator>().enabled = true;
						TaiAnim.SetActive(false);
						XiuAnim.SetActive(true);
					}));

				}
				else if (winSide == Tai)
				{
					StartCoroutine(delay(3,()=>{
						WinTai.GetComponent<Animator>().enabled = true;
						WinXiu.GetComponent<Animator>().enabled = false;
                        TaiAnim.SetActive(true);
                        XiuAnim.SetActive(false);
					}));
				}
				
				break;
			}
			
			default:
				break;
		}
	}

    /// <summary>
    /// A quit request is sent only when a match id is known. The popup is hidden and the app-level
    /// popup flag is cleared in both branches.
    /// </summary>
    public void CloseAction() {
		if(_TaiXiuModel.MatchID.Length == 0)
		{
			BaseGameController.PopupTaiXiu.SetActive(false);
		}
		else
		{
			UDPConnection.getInstance().sendRequest(RequestDataModel.TaiXiuQuitMatch(_TaiXiuModel.MatchID));
			BaseGameController.PopupTaiXiu.SetActive(false);
		}

		BaseGameController.appConfig.TaiXiuPopup = false;
    }

    /// <summary>
    /// With no match id, the popup's parent object is destroyed directly. Otherwise only a quit
    /// request is sent, and nothing here hides the popup.
    /// </summary>
    private void CancelMatch() {
		if(_TaiXiuModel.MatchID.Length == 0)
		{
			Destroy(gameObject.transform.parent.gameObject);
		}
		else
		{
			UDPConnection.getInstance().sendRequest(RequestDataModel.QuitMatch(_TaiXiuModel.MatchID));
		}
    }

    /// <summary>
    /// Reads the toggle that raised the event. Only a toggle switching on changes minbet, so the
    /// toggle that switches off in the same group cannot overwrite the new value.
    /// </summary>
    public void selectBetAction(int bet) {
		var _current = EventSystem.current.currentSelectedGameObject;
		var toggle = _current.GetComponent<Toggle>();
		if(toggle.isOn)
		{
			minbet = bet;
		}
    }

    /// <summary>
    /// With no match id yet, the first press sends the join request again and does nothing else.
    /// Later presses are ignored until a match id exists and betting is open (status not 1).
    /// </summary>
    public void SelectBetView(int bet) {
		if (_TaiXiuModel.MatchID.Length == 0 && !isReloadGame)
		{
			isReloadGame = true;
			UDPConnection.getInstance().sendRequest(RequestDataModel.JoinGameTaiXiu(true, String.Empty, 18, String.Empty));
			return;
		}

		if (_TaiXiuModel.MatchStatus == 1 || _TaiXiuModel.MatchID.Length == 0)
		{
			return;
        }

        //play animation chip
        var tempChipMove = (GameObject)Instantiate(chipMove, chipMove.transform.position, Quaternion.identity);
        tempChipMove.transform.SetParent(chipMove.transform.parent);
        tempChipMove.transform.localScale = new Vector3(1,1,1);
        // A positive argument means Tai and any other value means Xiu. This also fixes the side
        // that SelectNumber and FooterBetAction use afterwards.
        if (bet > 0)
        {
            _selectTaiBg.enabled = true;
            _selectXiuBg.enabled = false;
            // The side is encoded by sign: Tai sends +minbet and Xiu sends -minbet. currentBet keeps
            // the chosen side for the keypad.
            currentBet = 1;
            UDPConnection.getInstance().sendRequest(RequestDataModel.TaiXiuBetAction(_TaiXiuModel.MatchID,minbet));
            MPSoundManager.getInstance().PlaySound("onActAllIn");
            tempChipMove.GetComponent<Animator>().Play("TaixiuChipMove");
		}
		else
        {
            _selectTaiBg.enabled = false;
            _selectXiuBg.enabled = true;
            currentBet = -1;
            UDPConnection.getInstance().sendRequest(RequestDataModel.TaiXiuBetAction(_TaiXiuModel.MatchID,-minbet));
            MPSoundManager.getInstance().PlaySound("onActAllIn");
            tempChipMove.GetComponent<Animator>().Play("TaiXiuChipXiu");
        }

        // The chip clone only plays its animation, so it is destroyed after 1 s whatever the bet
        // reply is.
        Destroy(tempChipMove, 1f);
    }

    /// <summary>
    /// Keypad entry for the selected side, accepted only while betting is open (status 2). An
    /// argument of "-1" removes the last digit, and any other argument is appended as digits.
    /// </summary>
    public void SelectNumber(string number) {

        if (currentBet == 0)
        {
            ShowNotificatonOnGame("Bạn cần chọn cửa trước khi đặt tiền");
            return;
        }
		if(_TaiXiuModel.MatchStatus == 2)
		{
			MPSoundManager.getInstance().PlaySound("Click");

			// The current label is parsed to a number and turned back into plain digits before
			// editing. For example, 125 becomes "125", then "12" after removing a digit. A single
			// digit such as "7" becomes "0" instead of an empty string.
			if (short.Parse(number) == -1)
			{
				if(currentBet > 0){
					if(BetTaiClient.text.Length >0)
					{
						string curbets = Double.Parse(BetTaiClient.text).ToString();
						if(curbets.Length == 1)
						{
							curbets = "0";
						}
						else
						{
							curbets = curbets.Remove(curbets.Length - 1);
						}
						BetTaiClient.text = MPHelper.FormatGameMoney(Double.Parse(curbets));
					}
				}
				else
				{
					if(BetXiuClient.text.Length >0)
					{
						string curbets = Double.Parse(BetXiuClient.text).ToString();
						if(curbets.Length == 1)
						{
							curbets = "0";
						}
						else
						{
							curbets = curbets.Remove(curbets.Length - 1);
						}
						BetXiuClient.text = MPHelper.FormatGameMoney(Double.Parse(curbets));
					}
				}
			}
			else
			{
				if(currentBet > 0)
				{
					// Appending works on the plain digit form. For example, 12 with "5" gives
					// "125", which is then formatted back into the label.
					string curbets = Double.Parse(BetTaiClient.text).ToString() ;
					curbets = curbets + number ;
					BetTaiClient.text = MPHelper.FormatGameMoney(Double.Parse(curbets));

				}
				else
				{
					string curbets = Double.Parse(BetXiuClient.text).ToString() ;
					curbets = curbets + number ;
					BetXiuClient.text = MPHelper.FormatGameMoney(Double.Parse(curbets));
				}

			}
		}
    }
    
	/// <summary>
	/// Each message makes a new active copy of the notification template under the template's
	/// parent. This class never removes the copies.
	/// </summary>
	public void ShowNotificatonOnGame(string content )
	{
		GameObject temGo = (GameObject)Instantiate(notification, notification.transform.position, Quaternion.identity);
		temGo.SetActive(true);
		temGo.transform.SetParent(notification.transform.parent.transform);
		temGo.GetComponent<NotificationController>().ChangeContent(content);
	}

	/// <summary>
	/// Footer buttons: 1 switches between quick chip amounts and the keypad, 2 submits the typed
	/// amount, and 3 clears the typed amounts.
	/// </summary>
	public void FooterBetAction(int action)
	{
		switch (action)
		{
		case 1:
		{
			if(HandMoney.activeSelf)
			{
				HandMoney.SetActive(false);
				QuickMoney.SetActive(true);
				BtnOtherNumber.GetComponentInChildren<Text>().text = "SỐ KHÁC";
			}
			else
			{
				HandMoney.SetActive(true);
				QuickMoney.SetActive(false);
				BtnOtherNumber.GetComponentInChildren<Text>().text ="CHỌN NHANH";
			}
			break;
		}
		case 2:
		{
			if(_TaiXiuModel.MatchStatus==2)
			{
				double MoneyBetDouble = 0;
				// A currentBet of 0 falls into the Xiu branch here, but the multiplication below
				// then sends an amount of 0.
				if (currentBet > 0)
				{
					MoneyBetDouble = Double.Parse(BetTaiClient.text) ;
				}
				else
				{
					MoneyBetDouble = Double.Parse(BetXiuClient.text) ;
				}
				
				// An amount of zero sends nothing and leaves the labels as they are.
				if (MoneyBetDouble == 0)
				{
					return ;
				}
				
				// currentBet sets the sign. For example, 2000 typed on Xiu (currentBet -1) is sent
				// as -2000, matching the signed amounts that SelectBetView sends.
				UDPConnection.getInstance().sendRequest(RequestDataModel.TaiXiuBetAction(_TaiXiuModel.MatchID,(long)MoneyBetDouble * currentBet));
				BetTaiClient.text = "0";
				BetXiuClient.text = "0";
				curTotalBet = 0;
				MPSoundManager.getInstance().PlaySound("onActAllIn");
			}
			break;
		}
			
		case 3:
		{
			if(curTotalBet > 0)
				MPSoundManager.getInstance().PlaySound("fold");
			
			curTotalBet = 0;
			BetTaiClient.text = "0";
			BetXiuClient.text = "0";
			break;
		}
		}
		
	}

    /// <summary>
    /// Shows a signed amount floating over the popup after 2 s, or nothing for 0. A negative amount
    /// is shown as "- " followed by its absolute value.
    /// </summary>
    private IEnumerator showWinMoney(long WinMoney)
    {
        yield return new WaitForSeconds(2f);
        if (WinMoney != 0)
        {
            var winTextTem = (GameObject)Instantiate(_WinText, _WinText.transform.position, Quaternion.identity);
            winTextTem.SetActive(true);
            winTextTem.transform.SetParent(gameObject.transform);
            winTextTem.transform.localScale = new Vector3(1, 1, 1);
            if (WinMoney > 0)
            {
                winTextTem.GetComponent<Text>().text = "+ " + MPHelper.FormatGameMoney(WinMoney);
            }
            else
            {
                winTextTem.GetComponent<Text>().text = "- " + MPHelper.FormatGameMoney(WinMoney*-1);
            }
            Destroy(winTextTem, 3);
        }
    }

	/// <summary>
	/// Waits 3 s so the entry appears after the dice result. It then moves the selection mark from
	/// the previous newest item to the new one.
	/// </summary>
	private IEnumerator UpdateHistoryMatch(int result)
	{
        yield return new WaitForSeconds(3f);
	
        if (_lastHistoryItem != null)
        {
            _lastHistoryItem.GetComponent<TaiXiuHistoryItem>().SetSelect(false);
        }

		GameObject historyItem = Instantiate(ItemHistoryXD);
		historyItem.transform.SetParent(HistoryList.transform);
		historyItem.GetComponent<TaiXiuHistoryItem>().setHistoryTaiXiu(result);
		historyItem.transform.localScale = new Vector3(1,1,1);
		historyItem.SetActive(true);
		// The z position is reset to 0 after parenting, keeping only the local x and y.
		historyItem.transform.localPosition = new Vector3(historyItem.transform.localPosition.x, historyItem.transform.localPosition.y, 0);

        _lastHistoryItem = historyItem;
        _lastHistoryItem.GetComponent<TaiXiuHistoryItem>().SetSelect(true);

        // After another 0.1 s, the scrollbar is set to 1, the end of its range.
        yield return new WaitForSeconds(0.1f);
        scrollResultMatch.horizontalScrollbar.value = 1;
	}
	
	/// <summary>
	/// Type 2 opens history and requests its list, type 3 opens help, and type 1 does nothing. For
	/// every type, the popup is then re-centred and dragging is turned off until ClosePopup.
	/// </summary>
	public void PopupAction(int type)
	{
		switch (type)
		{
		case 1:
			{
				break;
			}
		case 2:
			{
				PopupHistory.SetActive(true);
				PopupHistory.GetComponent<DialogManager>().showDialog(true);
				PopupHistory.GetComponent<HistoryTXController>().GetListHistory();
				break;
			}
		case 3:
			{
				PopupHelp.SetActive(true);
				PopupHelp.GetComponent<DialogManager>().showDialog(true);
				break;
			}
		}
		gameObject.transform.localPosition = new Vector3(0,0,0);
		// DraggableHandle is optional on this object, so it is null-checked. Draggable is assumed
		// to be present.
		gameObject.GetComponent<UIWidgets.Draggable>().enabled = false;
		if (gameObject.GetComponent<UIWidgets.DraggableHandle>() != null)
		{
			gameObject.GetComponent<UIWidgets.DraggableHandle>().enabled = false;
		}


    }

    /// <summary>
    /// Undoes the drag lock set by PopupAction.
    /// </summary>
    public void ClosePopup()
    {
        gameObject.GetComponent<UIWidgets.Draggable>().enabled = true;
        if (gameObject.GetComponent<UIWidgets.DraggableHandle>() != null)
        {
            gameObject.GetComponent<UIWidgets.DraggableHandle>().enabled = true;
        }
    }

	/// <summary>
	/// Opens history and requests its list without the DialogManager show call that PopupAction
	/// makes.
	/// </summary>
	public void HistoryAction()
	{
		PopupHistory.SetActive(true);
		PopupHistory.GetComponent<HistoryTXController>().GetListHistory();
	}

    /// <summary>
    /// Runs the callback after the given number of seconds. When it is started from this
    /// MonoBehaviour, the callback runs on the main thread.
    /// </summary>
    IEnumerator delay(float duration, EventDelegate.Callback function)
    {
        yield return new WaitForSeconds(duration);
        function();
    }

	/// <summary>
	/// Maps a dice value from 1 to 6 onto the matching face method. Any other value leaves the
	/// die's previous face.
	/// </summary>
	public void ShowXiNgau(GameObject xiNgau, int results)
	{
		XiNgau xn = xiNgau.GetComponent<XiNgau>();
		switch (results)
		{
		case 1:
			xn.ve1();
			break;
		case 2:
			xn.ve2();
			break;
		case 3:
			xn.ve3();
			break;			
		case 4:
			xn.ve4();
			break;
		case 5:
			xn.ve5();
			break;
		case 6:
			xn.ve6();
			break;
		}
	}
}
