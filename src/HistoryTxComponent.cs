/*
 * Fills one betting-history row from a HistoryTXModel. The sign of MoneyBet encodes the player's
 * side and Pot encodes the outcome, and each is shown with the bgTai or bgXiu sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class HistoryTxComponent : MonoBehaviour {

	[SerializeField]
	private Text MatchNumb;
	[SerializeField]
	private Text Time;
	[SerializeField]
	private Text Pot;//lua chon
	[SerializeField]
	private Text TxtPotVe;
	[SerializeField]
	private Text Result;//ket qua`
	[SerializeField]
	private Text PotMoney;//tien cuot
	[SerializeField]
	private Text WinMoney;//tien thang
	[SerializeField]
	private Text MatchID;
	[SerializeField]
	private Image PotDat;//lua chon ngươi choi
	[SerializeField]
	private Image PotVe;//ket qua

	[SerializeField]
	private Sprite bgTai;
	[SerializeField]
	private Sprite bgXiu;
	// Use this for initialization
	void Start () {
	

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void SetData(HistoryTXModel _data){
		MatchNumb.text = _data.MatchNum.ToString();
		Time.text = _data.Time;
		Result.text = _data.Result;
		WinMoney.text = MPHelper.FormatGameMoney (_data.WinMoney);
        MatchID.text = _data.MatchID;
		// A positive MoneyBet shows as Tài. Zero or a negative value shows as Xỉu with the amount
		// negated, so -5000 displays as 5000.
		if (_data.MoneyBet > 0) {
			PotMoney.text = MPHelper.FormatGameMoney (_data.MoneyBet);
			Pot.text = "Tài";
			PotDat.sprite = bgTai;
		} else {
			PotMoney.text = MPHelper.FormatGameMoney (_data.MoneyBet*-1);
			Pot.text = "Xỉu";
			PotDat.sprite = bgXiu;
		}
		// A Pot of 0 hides the result badge, 1 shows Tài, and any other value shows Xỉu.
		if (_data.Pot == 0) {
			PotVe.transform.gameObject.SetActive (false);
		} else if (_data.Pot == 1) {
			TxtPotVe.text = "Tài";
			PotVe.sprite = bgTai;
		} else {
			TxtPotVe.text = "Xỉu";
			PotVe.sprite = bgXiu;
		}
	}
}
