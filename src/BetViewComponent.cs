/*
 * Shows a bet amount on its label, formatted by MPHelper.FormatMoney.
 */
using UnityEngine;
using UnityEngine.UI;

public class BetViewComponent : MonoBehaviour {
    [SerializeField]
    private Text LblMoneyBet;
    public void UpdateBetMoney(long _betMoney)
    {
        LblMoneyBet.text = MPHelper.FormatMoney(_betMoney);
    }
}
