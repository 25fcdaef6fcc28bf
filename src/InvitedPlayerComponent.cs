/*
 * One row in an invite list. It shows a player's level, name and money, and sends an invite for
 * that player to the model's match.
 */
using UnityEngine;
using UnityEngine.UI;

public class InvitedPlayerComponent : MonoBehaviour
{

    [SerializeField]
    private Text TxtLevel;
    [SerializeField]
    private Text TxtUserName;
    [SerializeField]
    private Text TxtMoney;
	[SerializeField]
	private Button BtnInvited;
    private InvitedPlayerModel dataModel;

    public void SetPlayerdata(InvitedPlayerModel _playerModel)
    {
        dataModel = _playerModel;
        TxtLevel.text = "Level " + _playerModel.level.ToString();
        TxtUserName.text = _playerModel.userName;
        TxtMoney.text = MPHelper.FormatMoney(_playerModel.money);
    }
	public void InvitedAction()
	{
		// The button is disabled before the send, so later taps on this row do nothing.
		BtnInvited.interactable = false;
		// The name sent is the label text that SetPlayerdata filled, so SetPlayerdata must run
		// before this.
		UDPConnection.getInstance().sendRequest(RequestDataModel.InvitedPlayer(TxtUserName.text, dataModel.matchID));
	}


}
