using UnityEngine;

/// <summary>
/// The invitations popup: one InvitedCellComponent cell a received invitation; it closes when the
/// last cell is removed.
/// </summary>
public class InvitedController : MonoBehaviour {

	[SerializeField]
	GameObject InvitedCell;

	[SerializeField]
	Transform ListContent;

	int countInvited;

	public void ReviceInvited(InvitedModel invited)
	{
		GameObject cell = Instantiate (InvitedCell, ListContent);
		cell.SetActive (true);
		cell.GetComponent<InvitedCellComponent> ().SetInvitedCellData (invited, this);
		countInvited++;
		gameObject.SetActive (true);
	}

	public void DeleteInvited()
	{
		countInvited--;
		if (countInvited <= 0) {
			countInvited = 0;
			gameObject.SetActive (false);
		}
	}
}
