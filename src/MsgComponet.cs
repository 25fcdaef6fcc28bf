/*
 * Shows one inbox message row and marks the message read when the row is used.
 */
using UnityEngine;
using UnityEngine.UI;
using UIWidgetsSamples;

public class MsgComponet : MonoBehaviour {

    [SerializeField]
    GameObject Avatar;

    [SerializeField]
    Text Sender;

    [SerializeField]
    Text Msg;

    [SerializeField]
    GameObject ImgNews;

    MsgModel _msgData = null;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public void setDataListMsg(MsgModel userData) {
        _msgData = userData;

        ListViewImagesComponent avt = Avatar.GetComponent<ListViewImagesComponent>();
        // The avatar is requested only on a local-area connection such as Wi-Fi or cable;
        // otherwise the image is left as it is.
        if( Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ){
            ListViewImagesItem item = new ListViewImagesItem();
            item.Url = userData.Avatar;
            item.Height = 70;
            avt.SetData(item);
        }
        // The new-message badge stays visible while the message is unread.
        ImgNews.SetActive(!_msgData.Read);
        Sender.text = userData.Sender;
        Msg.text = userData.Msg;
    }

    public void ReadMsgAction() {
        // The unread check keeps a repeated tap from sending the request again or lowering the
        // unread count twice.
        if (_msgData != null && !_msgData.Read) {
            UDPConnection.getInstance().sendRequest(RequestDataModel.ReadMsgInbox(_msgData.Id));
            ImgNews.SetActive(false);
            _msgData.Read = true;
            BaseGameController.myPlayer.UnreadMsg--;
            
            // The on-screen unread counter is refreshed only when the top controller has a
            // HomeController.
            if (BaseGameController.topController.gameObject.GetComponent<HomeController>() != null)
                BaseGameController.topController.gameObject.GetComponent<HomeController>().UpdateUnreadMSg();
        }
    }

    public void deleteItem() {
		Destroy (gameObject);
    }
}
