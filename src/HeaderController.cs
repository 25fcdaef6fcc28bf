/*
 * On start, shows or hides the fan page, news, message and view buttons together, based on the app
 * config's CashOut flag. Each button is checked for null, so any of them can be left unassigned.
 */
using UnityEngine;

public class HeaderController : MonoBehaviour {

    [SerializeField]
    GameObject BtnFanPage;

    [SerializeField]
    GameObject BtnNews;

    [SerializeField]
    GameObject BtnMsg;

    [SerializeField]
    GameObject BtnView;

	// Use this for initialization
	void Start () {
        if (BtnFanPage != null)
        {
            BtnFanPage.SetActive(BaseGameController.appConfig.gameConFig.CashOut);
        }
        if (BtnNews != null)
        {
            BtnNews.SetActive(BaseGameController.appConfig.gameConFig.CashOut);
        }
        if (BtnMsg != null)
        {
            BtnMsg.SetActive(BaseGameController.appConfig.gameConFig.CashOut);
        }
        if (BtnView != null)
        {
            BtnView.SetActive(BaseGameController.appConfig.gameConFig.CashOut);
        }
	}
	
}
