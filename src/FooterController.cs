/*
 * On start, shows the reward and friend buttons only when the app config's CashOut flag is set.
 * Unassigned buttons are skipped.
 */
using UnityEngine;

public class FooterController : MonoBehaviour {

    [SerializeField]
    GameObject BtnDoiThuong;

    [SerializeField]
    GameObject BtnFriend;

	// Use this for initialization
	void Start () {
        if (BtnDoiThuong!=null)
        {
            BtnDoiThuong.SetActive(BaseGameController.appConfig.gameConFig.CashOut);
        }
        if (BtnFriend != null)
        {
            BtnFriend.SetActive(BaseGameController.appConfig.gameConFig.CashOut);
        }
	}
	
}
