using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Xi To dialog where the player picks which dealt card to show. Each card button is a copy of
/// CardItem named by its card code, which PlayXiToViewController.SelectCardAction sends as the pick.
/// </summary>
public class XitoSelectCardController : MonoBehaviour
{
    [SerializeField]
    private GameObject CardItem;
    [SerializeField]
    private List<GameObject> ListCardItem = new List<GameObject>();
    [SerializeField]
    private float CardDistance = 90f;

    public void SetSelectCard(string cards)
    {
        for (int i = 0; i < ListCardItem.Count; i++)
        {
            Destroy(ListCardItem[i]);
        }
        ListCardItem.Clear();
        CardItem.SetActive(false);

        string[] _cards = OnhandCardController.SplitCards(cards);
        for (int i = 0; i < _cards.Length; i++)
        {
            GameObject _item = (GameObject)Instantiate(CardItem, CardItem.transform.parent);
            _item.name = _cards[i];
            _item.transform.localPosition = CardItem.transform.localPosition + new Vector3((i - (_cards.Length - 1) / 2f) * CardDistance, 0f, 0f);
            _item.transform.localScale = CardItem.transform.localScale;
            _item.SetActive(true);
            Sprite cardImage = Resources.Load("Card/c" + _cards[i], typeof(Sprite)) as Sprite;
            _item.GetComponent<Image>().sprite = cardImage;
            ListCardItem.Add(_item);
        }
    }
}
