/*
 * Fills one leaderboard row from a TopUserModel. Rank decides the background, the badge sprite and
 * which decorations stay visible, and the board type picks level or money badges. The avatar is
 * fetched only on a local network connection, and Load hides the fetched image for one second
 * before showing it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UIWidgetsSamples;

public class TopCellComponent : MonoBehaviour
{
    [SerializeField]
    GameObject ImgRank;
    [SerializeField]
    GameObject ImgKing;
    [SerializeField]
    GameObject ImgStar;
    [SerializeField]
    GameObject Avatar;
    [SerializeField]
    Text TxtRank;
    [SerializeField]
    Text UserName;
    [SerializeField]
    Text Level;
    [SerializeField]
    Text Money;
    /// <summary>
    /// Keeps the last badge sprite between calls, so a Type other than TOP_LEVEL or TOP_MONEY
    /// reuses whatever was set before.
    /// </summary>
    [SerializeField]
    Sprite imgStar;
    [SerializeField]
    public int Id;
    
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setDataTopUser(TopUserModel userData)
    {
        // Ranks 1 and 2 share the ranked background; rank 1 leaves ImgKing as it is, while rank 2
        // hides it.
        if (userData.Rank == 1)
        {
            Sprite bgImg = Resources.Load<Sprite>("Image/top/bg_id_top");
            ImgRank.GetComponent<Image>().sprite = bgImg;
            if (userData.Type == MessageID.TOP_LEVEL)
            {
                imgStar = Resources.Load<Sprite>("Image/top/gr_4_star");
            }
            else if (userData.Type == MessageID.TOP_MONEY)
            {
                imgStar = Resources.Load<Sprite>("Image/top/ico_money_1");
            }
            ImgStar.GetComponent<Image>().sprite = imgStar;
        }
        else if (userData.Rank == 2)
        {
            Sprite bgImg = Resources.Load<Sprite>("Image/top/bg_id_top");
            ImgRank.GetComponent<Image>().sprite = bgImg;
            if (userData.Type == MessageID.TOP_LEVEL)
            {
                imgStar = Resources.Load<Sprite>("Image/top/gr_3_star");
            }
            else if (userData.Type == MessageID.TOP_MONEY)
            {
                imgStar = Resources.Load<Sprite>("Image/top/ico_money_1");
            }
            ImgStar.GetComponent<Image>().sprite = imgStar;
            ImgKing.SetActive(false);
        }
        else if (userData.Rank == 3)
        {

            // From rank 3 down, both ImgKing and ImgRank are hidden, and nothing in this method
            // shows them again.
            if (userData.Type == MessageID.TOP_LEVEL)
            {
                imgStar = Resources.Load<Sprite>("Image/top/ico_star_yellow");
            }
            else if (userData.Type == MessageID.TOP_MONEY)
            {
                imgStar = Resources.Load<Sprite>("Image/top/ico_money_1");
            }
            ImgStar.GetComponent<Image>().sprite = imgStar;
            ImgKing.SetActive(false);
            ImgRank.SetActive(false);

        }
        else
        {
            // Ranks of 4 and above, along with zero or negative ranks, get the dark star or the
            // second money icon and a gray rank number.
            if (userData.Type == MessageID.TOP_LEVEL)
            {
                imgStar = Resources.Load<Sprite>("Image/top/ico_star_black");
            }
            else if (userData.Type == MessageID.TOP_MONEY)
            {
                imgStar = Resources.Load<Sprite>("Image/top/ico_money_2");
            }
            ImgStar.GetComponent<Image>().sprite = imgStar;
            ImgKing.SetActive(false);
            ImgRank.SetActive(false);
            TxtRank.color = Color.gray;
        }
        ListViewImagesComponent comp = Avatar.GetComponent<ListViewImagesComponent>();
        // Only a local-area connection such as Wi-Fi or cable loads the avatar; on mobile data or
        // offline, the Avatar image is left as it was.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            ListViewImagesItem ImageItem = new ListViewImagesItem();
            ImageItem.Url = userData.Avatar;
            ImageItem.Height = 70;
            comp.SetData(ImageItem);
            StartCoroutine(Load(comp));
        }
        UserName.text = userData.UserName;
        TxtRank.text = userData.Rank.ToString();
        Level.text = "Level " + userData.Level;
        Money.text = MPHelper.FormatMoney(userData.Money);
        this.Id = userData.Id;
    }
    IEnumerator Load(ListViewImagesComponent _image)
    {
        _image.Image.enabled = false;
        yield return new WaitForSeconds(1.0f);
        _image.Image.enabled = true;

    }
}
