/*
 * Switches the win and lose markers, either by the sign of an amount or by showing Win with a
 * sprite loaded from Resources.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndMatchImageComponent : MonoBehaviour {

    [SerializeField]
    public GameObject Win;
    [SerializeField]
    public GameObject Lose;

    public void updateIcon(long money)
    {
        // Zero hides both markers. A positive amount shows only Win, and a negative amount shows
        // only Lose.
        Win.SetActive(money > 0);
        Lose.SetActive(money< 0);
    }
    public void updateIcon(string spritePath)
    {
        // An empty path hides both markers. Any other path shows Win with that sprite, even when
        // the load yields null.
        if (spritePath.Length <= 0)
        {
            Win.SetActive(false);
            Lose.SetActive(false);
        }
        else
        {
            Lose.SetActive(false);
            Win.SetActive(true);
            Sprite img = Resources.Load(spritePath, typeof(Sprite)) as Sprite;
            Win.GetComponentInChildren<Image>().enabled = true;
            Win.GetComponentInChildren<Image>().sprite = img;
        }

    }

}
