using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One line of the table chat list: the sender's name and the message, or the emoticon the message
/// names.
/// </summary>
public class RoomChatItemController : MonoBehaviour {

	[SerializeField]
	Text TxtUserName;

	[SerializeField]
	Text TxtMessage;

	[SerializeField]
	Image ImgEmoji;

	public void SetDataChat2 (RoomChatModel chatData)
	{
		TxtUserName.text = chatData.userName + ":";
		// An emoticon tag is drawn from "Emoji/emoticonN" instead of being shown as text.
		if (MPHelper.checkEmojiChat (chatData.msg)) {
			string id = chatData.msg.ToLower ().Replace ("[emoticon", string.Empty).Replace ("]", string.Empty);
			ImgEmoji.sprite = Resources.Load<Sprite> ("Emoji/emoticon" + id);
			ImgEmoji.gameObject.SetActive (true);
			TxtMessage.text = string.Empty;
		} else {
			ImgEmoji.gameObject.SetActive (false);
			TxtMessage.text = chatData.msg;
		}
		gameObject.SetActive (true);
	}
}
