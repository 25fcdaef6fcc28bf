/*
 * Fills one friend row from a FriendModel and sends the add or remove request for that user.
 * setDataListFrends sets the avatar, name, level, money and online dot, and picks the action by
 * TypeTab. A TypeTab of 1 shows UnFriends and marks a removal, and 2 shows AddFriends and marks an
 * add. UnFriend builds the request with GetMakeFriend from Id and that flag, sends it and destroys
 * the row.
 */
using UnityEngine;
using UnityEngine.UI;
using UIWidgetsSamples;       

public class FriendsComponent : MonoBehaviour
{ 

    [SerializeField]
    private GameObject AddFriends;
    [SerializeField]
    private GameObject UnFriends;
	[SerializeField]
	private GameObject Chat;
    [SerializeField]
    private GameObject Avatar;
    [SerializeField]
    private Text UserName;
    [SerializeField]
    private Text Level;
    [SerializeField]
    private Text Money;
	[SerializeField]
	private Text KetBan;
	[SerializeField]
	private Image Online;
    [SerializeField]
    public int Id;
	/// <summary>
	/// Set by setDataListFrends. It is false by default, so with a TypeTab other than 1 or 2
	/// UnFriend sends a remove.
	/// </summary>
	bool makefriends;

	void Start ()
	{
	}
	
	void Update ()
	{

	}
	public void setDataListFrends(FriendModel userData, int TypeTab)
	{
		ListViewImagesComponent img = Avatar.GetComponent<UIWidgetsSamples.ListViewImagesComponent>();
		// The avatar is only requested on a local-area-network connection; on any other connection
		// the row keeps its current image.
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			ListViewImagesItem item = new ListViewImagesItem();
			item.Url = userData.Avatar;
			item.Height = 70;
			img.SetData(item);
		}
		UserName.text = userData.UserName;
		Level.text = "Level "+userData.Level;
		Money.text = MPHelper.FormatMoney(userData.Money);
        Id = userData.Id;
		Sprite sp;
		// Only Online == 1 counts as online, and any other value gets the red dot.
		if (userData.Online == 1) {
			sp = Resources.Load<Sprite> ("Image/top/bg_point_green");
		} else {
			sp = Resources.Load<Sprite> ("Image/top/bg_point_red");
		}
		Online.GetComponent<Image> ().sprite = sp;
        if (TypeTab == 1)
        {
            UnFriends.SetActive(true);
			makefriends = false;
        }
        if (TypeTab == 2)
        {
            AddFriends.SetActive(true);
			makefriends = true;
        }
	}
	public void UnFriend ()
	{
		UDPConnection.getInstance ().sendRequest (GetMakeFriend (Id,makefriends));
		Destroy (this.gameObject);
	}
	public static JSONObject GetMakeFriend(int Id, bool makefriends){

		JSONObject requestData = new JSONObject (JSONObject.Type.OBJECT);
		requestData.AddField ("mid", MessageID.ADD_FRIEND);
		requestData.AddField ("dest_uid", Id);
		if (makefriends) {
			requestData.AddField ("1", "add");
		} else {
			requestData.AddField ("1", "remove");
		}
		return requestData;
	}
}
