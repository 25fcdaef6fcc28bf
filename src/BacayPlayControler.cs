/*
 * Fills one player's seat with a Bacay round result. ResetUI and ResetPotView clear the seat
 * between rounds, and either EndgameBacayStatus overload fills it at the end. Both overloads hide
 * the bet status, set the end icon, write the win amount through updateMoneyWin and show the point
 * text. The four-argument overload picks the icon by mapping the outcome to a type code for
 * updateTypeEndMatch.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BacayPlayControler : IngamePlayerController
{
	/// <summary>
	/// These are the type codes that updateTypeEndMatch accepts; any other value leaves the icon
	/// name empty.
	/// </summary>
	public const int WIN = 52;
	public const int LOSE = 53;
	public const int WIN_ALL = 54;
	public const int LOSE_ALL = 55;

	[SerializeField]
	public GameObject Point;
	[SerializeField]
	public Text MoneyWin;
	[SerializeField]
	public GameObject EndGame;

	public BacayPlayControler()
	{
	}

	public override void UpdateData (UserModel userData)
	{
		base.UpdateData (userData);
	}
							 
	public void ResetPotView ()
	{
		if (BetView != null) {
			BetView.SetActive (false);
			BetView.GetComponent<BetViewComponent> ().UpdateBetMoney (0);
		} 
	}

	public override void ResetUI ()
	{
		base.ResetUI ();
		if (MoneyWin != null) {
			MoneyWin.text = string.Empty;
		}
		if (Point != null) {
			Point.SetActive (false);
		}
		if (EndGame != null) {
			EndGame.GetComponent<EndMatchImageComponent> ().updateIcon (string.Empty);
		}
		OnHandCardView.GetComponent<OnhandCardController> ().setIsInteractive (false);
	}

	public void updateMoneyWin(long money)
	{
		string money_string = MPHelper.FormatGameMoney (money);
		// Only amounts above zero get a leading plus; zero and losses are shown as FormatGameMoney
		// returns them.
		if (money > 0) {
			money_string = "+" + money_string;
		}
		MoneyWin.text = money_string;
	}

	public void EndgameBacayStatus (BacayEndModel _endUserData)
	{
		RemoveBetStatus ();
		if (EndGame != null) {
			EndGame.GetComponent<EndMatchImageComponent> ().updateIcon (_endUserData.WinMoney);
		}
		updateMoneyWin (_endUserData.WinMoney);
		if (Point != null) {
			Point.SetActive (true);
			Point.GetComponentInChildren<Text> ().text = _endUserData.Point;
		}
	}

	public void EndgameBacayStatus (BacayEndModel _endUserData, int ownweID, int countWin, int allPlayer)
	{
		RemoveBetStatus ();
		if (EndGame != null) {
			// For the seat matching ownweID, the icon also depends on counts. A win with countWin
			// 1 shows WIN_ALL, and a non-positive result with countWin equal to allPlayer - 1
			// shows LOSE_ALL, for example 3 winners out of 4 players. Other seats only get WIN or
			// LOSE by the sign of WinMoney, and zero counts as LOSE.
			if (_endUserData.Uid == ownweID) {
				if(_endUserData.WinMoney>0) {
					if(countWin==1) {
						updateTypeEndMatch (WIN_ALL);
					} else{
						updateTypeEndMatch (WIN);
					}
				} else {
					if(countWin == allPlayer-1) {
						updateTypeEndMatch (LOSE_ALL);
					} else{
						updateTypeEndMatch (LOSE);
					}
				}
			} else {
				if(_endUserData.WinMoney>0) {
					updateTypeEndMatch (WIN);
				} else {
					updateTypeEndMatch (LOSE);
				}
			}

		}
		updateMoneyWin (_endUserData.WinMoney);
		if (Point != null) {
			Point.SetActive (true);
			// Drops the word "điểm" and the surrounding spaces so that only the point value shows.
			Point.GetComponentInChildren<Text> ().text = _endUserData.Point.Replace("điểm", string.Empty).Trim();
		}
	}
	public void updateTypeEndMatch (int type)
	{
		string img = string.Empty;
		switch (type) {
		case WIN:
			img = "Win52/Bacay/thang";
			break;
		case LOSE:
			img = "Win52/Bacay/thua";
			break;
		case WIN_ALL:
			img = "Win52/Bacay/ca_lang_sang_tien";
			break;
		case LOSE_ALL:
			img = "Win52/Bacay/Icon_Phat-luong";
			break;
		}
		if (EndGame != null) {
			EndGame.GetComponent<EndMatchImageComponent> ().updateIcon (img);
		}
	}
}
