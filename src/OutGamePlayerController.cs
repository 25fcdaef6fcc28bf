using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's name, level and money shown in the menus outside a table.
/// </summary>
public class OutGamePlayerController : MonoBehaviour {

	[SerializeField]
	Text LblUserName;

	[SerializeField]
	Text LblLevel;

	[SerializeField]
	Text LblMoney;

	public void LoadPlayerData(UserModel player)
	{
		LblUserName.text = player.UserName;
		LblLevel.text = player.Level.ToString ();
		UpdatePlayerMoney (player);
	}

	public void UpdatePlayerMoney(UserModel player)
	{
		LblMoney.text = MPHelper.FormatGameMoney (player.Money);
	}
}
