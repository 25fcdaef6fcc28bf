/*
 * Fills a player row with the user name and an "ID: " label.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerMatchCoponent : MonoBehaviour
{
	[SerializeField]
	Text TxtUserName;

	[SerializeField]
	Text TxtUid;

	public void Setdata (MatchPlayerModel _data)
	{
		TxtUserName.text = _data.userName;
		TxtUid.text = "ID: " + _data.uid;
	}

}
