/*
 * Fills a profile popup from a ProfileModel and sends friend and kick requests for the player
 * shown. setDataProfile must run first, because the uid, friend flag and model it stores feed
 * AddFriends and GetKickPlayer. KickPlayer also needs _matchID set by the caller.
 */
using UnityEngine;
using UnityEngine.UI;
using UIWidgetsSamples;

public class ProfileCompoment : MonoBehaviour {

    [SerializeField]
    Text Birthday;

    [SerializeField]
    Text Sex;

    [SerializeField]
    GameObject Avatar;

    [SerializeField]
    Text Experience;

    [SerializeField]
    Text UserName;

    [SerializeField]
    Text Level;

    [SerializeField]
    Text Level2;

    [SerializeField]
    Text LoseMatches;

    [SerializeField]
    Text WinMatches;

    [SerializeField]
    Text Money;

    [SerializeField]
    Text PhoneNumber;

    [SerializeField]
    Text EmailAdress;

    [SerializeField]
    public GameObject btnKetBan;

    [SerializeField]
    public GameObject btnKick;

    [SerializeField]
    Text Banbe;

    public string _matchID;

    ProfileModel _userData = null;
    bool makefriends = false;
    int Uid;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public void setDataProfile(ProfileModel usData)
    {
        _userData = usData;
        Birthday.text = usData.Birthday;
        Experience.text = usData.Experience.ToString();
        UserName.text = usData.UserName;
        Uid = usData.Uid;
        Level.text = usData.Level.ToString();

        if (Level2 != null)
            Level2.text = Level.text;
        LoseMatches.text = usData.LoseMatches.ToString();
        WinMatches.text = usData.WinMatches.ToString();
        if (usData.Sex == 1)
        {
            Sex.text = "Nam";
        }
        else
        {
            Sex.text = "Nữ";
        }
        Money.text = MPHelper.FormatMoney(usData.Money);
        PhoneNumber.text = usData.PhoneNumber;
        EmailAdress.text = usData.EmailAdress;
        if (Avatar != null)
        {
            ListViewImagesComponent avt = Avatar.GetComponent<ListViewImagesComponent>();
            ListViewImagesItem item = new ListViewImagesItem();
            avt.isCycleImage = true;
            item.Url = usData.Avatar;
            // The image height is taken from the avatar image's width.
            item.Height = avt.Image.rectTransform.sizeDelta.x;
            avt.SetData(item);
        }
        // Friend 0 sets the add label and makefriends true, so the next AddFriends sends "add".
        // Any other value prepares a "remove".
        if (usData.Friend == 0)
        {
            Banbe.text = "Kết bạn";
            makefriends = true;
        }
        else
        {
            Banbe.text = "Hủy kết bạn";
            makefriends = false;
        }

        // On the local player's own profile, the friend and kick buttons are hidden.
        if (usData.Uid == BaseGameController.myPlayer.Uid)
        {
            if (btnKetBan != null)
            {
               btnKetBan.SetActive(false);
            }
            if (btnKick != null)
            {
                btnKick.SetActive(false);
            }
        }

    }

    public void AddFriends() {
        // Sends add or remove according to the current flag, then flips the field so the next tap
        // sends the opposite.
        UDPConnection.getInstance().sendRequest(GetMakeFriend(Uid, makefriends,Banbe ));
        makefriends = !makefriends;
    }

    /// <summary>
    /// Builds the ADD_FRIEND message with "dest_uid" and with "1" set to "add" or "remove". It also
    /// switches the label text to the opposite action.
    /// </summary>
    public static JSONObject GetMakeFriend(int Id, bool makefriends, Text Banbe)
    {
        JSONObject jsonObj = new JSONObject(JSONObject.Type.OBJECT);
        jsonObj.AddField("mid", MessageID.ADD_FRIEND);
        jsonObj.AddField("dest_uid", Id);
        if (makefriends)
        {
            jsonObj.AddField("1", "add");
            Banbe.text = "Hủy kết bạn";
            makefriends = false;
        }
        else
        {
            jsonObj.AddField("1", "remove");
            Banbe.text = "Kết bạn";
            makefriends = true;
        }
        return jsonObj;
    }

    public JSONObject GetKickPlayer()
    {
        JSONObject jsonObj = new JSONObject(JSONObject.Type.OBJECT);
        jsonObj.AddField("mid", MessageID.KICK_OUT);
        jsonObj.AddField("uid",_userData.Uid);
        jsonObj.AddField("match_id", this._matchID);
        return jsonObj;
    }

    public void KickPlayer()
    {
        UDPConnection.getInstance().sendRequest(GetKickPlayer());
        // Destroys the parent object, closing the whole popup, right after the kick request is
        // sent.
        Destroy(this.gameObject.transform.parent.gameObject);
    }
}
