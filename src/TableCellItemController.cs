using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A table of the room list: its id, minimum bet and seated players; the cell's button joins it
/// through RoomController.selectCell.
/// </summary>
public class TableCellItemController : MonoBehaviour {

	[SerializeField]
	Text TxtMatchID;

	[SerializeField]
	Text TxtMinBet;

	[SerializeField]
	Text TxtPlayer;

	public void LoadDataMatch(RoomModel match)
	{
		TxtMatchID.text = match.MatchID.ToString ();
		TxtMinBet.text = MPHelper.FormatMoney (match.MinBet);
		TxtPlayer.text = match.NumberPlayer + "/" + match.Capacity;
	}
}
