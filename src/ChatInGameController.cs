/*
 * Sends in-room chat over the UDP connection and shows the chat it receives. Chat can be typed
 * text, a preset phrase read from the clicked button's Text, or an emoji tag built from an id.
 * Every outgoing message is tagged with _matchID. UpdateChat adds one item per incoming message,
 * then scrolls the list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class ChatInGameController : MonoBehaviour {
    [SerializeField]
    GameObject ListChat;

    [SerializeField]
    GameObject ListEmoji;

    [SerializeField]
    GameObject ListTextForm;

    [SerializeField]
    InputField _txtChat;
    
    [SerializeField]
    public string _matchID;

    [SerializeField]
    GameObject RoomChatItem;

    [SerializeField]
    Scrollbar _scrollChat;


	// Use this for initialization
	void Start () {
	
	}

    // Update is called once per frame
    void Update () {
	
	}

    public void SendChatAction()
    {
       
        // Empty input sends nothing. The field is cleared only after a send.
        if(_txtChat.text.Length > 0){
            UDPConnection.getInstance().sendRequest(RequestDataModel.UserChat(_matchID, _txtChat.text));
           _txtChat.text = string.Empty;
        }

    }

    public void ChatNhanh()
    {
        // Reads the label of the UI object the event system last selected, so this must be wired
        // to a button whose selected object carries a Text.
        string textChat = EventSystem.current.currentSelectedGameObject.GetComponent<Text>().text;

        UDPConnection.getInstance().sendRequest(RequestDataModel.UserChat(_matchID, textChat));

    }

    public void EmojiSelect()
    {
        ListEmoji.SetActive(true);
    }

    public void FormChatSelect()
    {
       
    }

    public void ChatEmojiAction(int idEmotion)
    {
        // For example, id 3 produces the tag "[emoticon3]", which is sent like ordinary chat text.
        string emoji = "[emoticon" + idEmotion + "]";
        UDPConnection.getInstance().sendRequest(RequestDataModel.UserChat(_matchID, emoji));
    }

    public void CloseEmojiPopup() 
    {
        ListEmoji.SetActive(false);
    }

    public void UpdateChat(RoomChatModel chatdata)
    {
        var RoomChat = (GameObject)Instantiate(RoomChatItem, RoomChatItem.transform.position, Quaternion.identity);
        RoomChat.GetComponent<RoomChatItemController>().SetDataChat2(chatdata); RoomChat.transform.SetParent(ListChat.transform); RoomChat.transform.localScale = new Vector3(1f, 1f, 1f);

        // The scroll is set after a short delay, so it applies once the new item is in the list.
        StartCoroutine(UpdateScroolBarChat());
    }

    IEnumerator UpdateScroolBarChat()
    {
        yield return new WaitForSeconds(0.1f);
        _scrollChat.value = 0f;
    }
}
