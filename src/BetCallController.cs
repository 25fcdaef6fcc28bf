/*
 * Drives a bet slider and its plus and minus buttons. setBetValue fixes the range and resets the
 * slider to 0. Each control then maps the slider's 0–1 value to Curbet as MinBet plus the rounded
 * fraction of MaxBet, and pushes that amount to the BetText view.
 */
using UnityEngine;
using UnityEngine.UI;

public class BetCallController : MonoBehaviour
{
	[SerializeField]
	 private Slider SliderBet;
	[SerializeField]
 	 private GameObject BetText;
	[SerializeField]
	 private long MinBet;
	[SerializeField]
	 private long MaxBet;
	[SerializeField]
	 public long Curbet;
	[SerializeField]
	 private Button BtnCall;
	[SerializeField]
	 private Button BtnAllIn;
	[SerializeField]
	 private long MatchMinbet;
	[SerializeField]
	private Text[] ListMajorTick;
	private int Numb = 50;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void SelectBtnPlus(){
		// Steps of 0.2 make five clicks from one end to the other, and the clamp holds the value
		// at 1.
		SliderBet.value = SliderBet.value+0.2f;
		if (SliderBet.value > 1f) {
			SliderBet.value = 1;
		}
		long value = (long)Mathf.Round(SliderBet.value * (MaxBet));
		Curbet = MinBet + value;
		BetText.GetComponent<BetViewComponent> ().UpdateBetMoney (Curbet);
	}
	public void SelectBtnMinus(){
		SliderBet.value = SliderBet.value-0.2f;
		if (SliderBet.value < 0.0) {
			SliderBet.value = 0;
		}
		long value = (long)Mathf.Round(SliderBet.value * (MaxBet));
		Curbet = MinBet + value;
		BetText.GetComponent<BetViewComponent> ().UpdateBetMoney (Curbet);
	}
	public void SliderChange(){
		long value =(long)Mathf.Round(SliderBet.value * (MaxBet));
		Curbet = MinBet + value;
		BetText.GetComponent<BetViewComponent> ().UpdateBetMoney (Curbet);
	}
	public void setMaxNumb (int num)
	{
		Numb = num;
	}
	public void setBetValue(long minbet,long maxbet, long matchMinbet){
		this.MinBet = minbet;
		this.MatchMinbet = matchMinbet;
		SliderBet.value = 0;
		long _maxbetvalue = maxbet - minbet;
		// MaxBet holds the span above minbet, capped at Numb times matchMinbet. With minbet 100,
		// maxbet 10000, matchMinbet 100 and Numb 50, the span of 9900 is capped to 5000, so the
		// slider covers 100 to 5100.
		if (_maxbetvalue < this.Numb * matchMinbet) {
			this.MaxBet = _maxbetvalue;
		} else {
			this.MaxBet = this.Numb * matchMinbet;
		}
		Curbet = MinBet;
		BetText.GetComponent<BetViewComponent> ().UpdateBetMoney (Curbet);

		for (int i = 0; i < ListMajorTick.Length; i++) {
			long step_value = MaxBet/5;
			// Tick labels sit at 1, 2.5, 4, 5.5 … fifths of MaxBet, for example 1000, 2500 and
			// 4000 when MaxBet is 5000.
			this.ListMajorTick[i].text = MPHelper.FormatMoney((i*1.5+1)*step_value);
		}
	}
}
