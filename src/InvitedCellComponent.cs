/*
 * One invitation row. SetInvitedCellData stores the InvitedModel and the owning controller, then
 * shows the match ID and content. AgreeAction shows a loading indicator and sends a join request.
 * CancelAction destroys the row and notifies the controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class InvitedCellComponent : MonoBehaviour {
    [SerializeField]
    private Text TxtMatchID;
    [SerializeField]
    private Text Txtcontent;
    private InvitedModel _InvitedModel;
	private InvitedController invitedController;

    public void SetInvitedCellData(InvitedModel _invited, InvitedController controller)
    {
        _InvitedModel = _invited;
		invitedController = controller;
        TxtMatchID.text = _InvitedModel.matchId;
        Txtcontent.text = _InvitedModel.content;
       
    }
    public void AgreeAction()
    {
        BaseGameController.topController.showProgressLoading("Đang tải dữ liệu ...");
		// Game ID 4 uses a separate join request builder, and every other game uses
		// JoinGameInvited with the same arguments.
		if (_InvitedModel.gameId == 4) {
			UDPConnection.getInstance().sendRequest(RequestDataModel.JoinGamePhomInvited(false, _InvitedModel.matchId, _InvitedModel.gameId, true));
		} else {
			UDPConnection.getInstance().sendRequest(RequestDataModel.JoinGameInvited(false, _InvitedModel.matchId, _InvitedModel.gameId, true));
		}
    }
    public void CancelAction()
    {
		Destroy (this.gameObject);
		// The controller is optional; without one the row only removes itself.
		if (invitedController != null) {
			invitedController.DeleteInvited ();
		}
    }
}
