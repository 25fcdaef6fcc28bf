/*
 * Shows the winnings line and the experience gained. A non-positive amount clears the money text
 * but leaves its label enabled, while zero experience hides its label.
 */
using UnityEngine;
using UnityEngine.UI;
public class OwnerWinComponent : MonoBehaviour {
    [SerializeField]
    public Text Money;
    [SerializeField]
    public Text Exp;

    public void updateMoney(long money , long exp){

		if(money > 0){
			Money.enabled = true;
			Money.text = "THẮNG "+ MPHelper.FormatGameMoney(money) + " " + BaseGameController.appConfig.gameConFig.Currency;
		}else{
			Money.text = string.Empty;
		}

		if(exp > 0){
			Exp.enabled = true;
			Exp.text = exp.ToString ();
			
		}else{
			Exp.enabled = false;
		}
    }
}
