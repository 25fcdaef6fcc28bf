using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// One meld (phỏm) laid on the table in front of a player, its cards in a tight row. Cards sent
/// to it later (gửi) go on the end.
/// </summary>
public class PhomPlayCardController : MonoBehaviour
{
    [SerializeField]
    public List<GameObject> ListCard = new List<GameObject>();
    [SerializeField]
    private Vector2 CardSize = new Vector2(50f, 68f);
    [SerializeField]
    private float CardDistance = 20f;

    /// <summary>
    /// The local player's meld: the hand's cards are copied here from where they are, since the
    /// hand takes its played cards away.
    /// </summary>
    public void SetPhomCard(List<GameObject> _listCard)
    {
        ClearPhomCard();
        AddHandCards(_listCard);
    }

    public void AddPhomGuiCard(List<GameObject> _listCard)
    {
        AddHandCards(_listCard);
    }

    public void SetPhomCardOtherPlayer(string Cards, GameObject cardInstance, Vector3 startPos)
    {
        ClearPhomCard();
        AddCards(OnhandCardController.SplitCards(Cards), cardInstance, startPos);
    }

    public void SetPhomGuiCardOtherPlayer(string Cards, GameObject cardInstance, Vector3 startPos)
    {
        AddCards(OnhandCardController.SplitCards(Cards), cardInstance, startPos);
    }

    public void ClearPhomCard()
    {
        for (int i = 0; i < ListCard.Count; i++)
        {
            if (ListCard[i] != null)
            {
                Destroy(ListCard[i]);
            }
        }
        ListCard.Clear();
    }

    void AddHandCards(List<GameObject> _listCard)
    {
        if (_listCard == null)
        {
            return;
        }
        GameObject cardPrefab = Resources.Load(OnhandCardController.CARD_PREFAB) as GameObject;
        for (int i = 0; i < _listCard.Count; i++)
        {
            GameObject _handCard = _listCard[i];
            if (_handCard == null)
            {
                continue;
            }
            int value = _handCard.GetComponent<CardController>()._cardValue;
            if (value > 0)
            {
                NewCard(cardPrefab, value.ToString(), _handCard.transform.position);
            }
        }
        SortListCard();
    }

    void AddCards(string[] cards, GameObject cardInstance, Vector3 startPos)
    {
        if (cardInstance == null)
        {
            cardInstance = Resources.Load(OnhandCardController.CARD_PREFAB) as GameObject;
        }
        for (int i = 0; i < cards.Length; i++)
        {
            short value;
            if (short.TryParse(cards[i], out value) && value > 0)
            {
                NewCard(cardInstance, cards[i], startPos);
            }
        }
        SortListCard();
    }

    void NewCard(GameObject cardInstance, string cardValue, Vector3 startPos)
    {
        GameObject _card = (GameObject)Instantiate(cardInstance, startPos, Quaternion.identity);
        _card.transform.SetParent(this.gameObject.transform);
        _card.transform.localScale = new Vector3(1f, 1f, 1f);
        _card.SetActive(true);
        _card.GetComponent<RectTransform>().sizeDelta = CardSize;

        CardController _cardController = _card.GetComponent<CardController>();
        _cardController.IsSelect = false;
        _cardController.OpenCard(cardValue);
        Outline _outline = _card.GetComponent<Outline>();
        if (_outline != null)
        {
            _outline.enabled = false;
        }
        // Cards on the table are not picked.
        Button[] _buttons = _card.GetComponents<Button>();
        for (int i = 0; i < _buttons.Length; i++)
        {
            _buttons[i].interactable = false;
        }
        _card.name = OnhandCardController.CardName(_cardController._cardValue);
        ListCard.Add(_card);
    }

    /// <summary>
    /// Rank within the suit with the ace low, as Phom counts it: 1 (ace) gives 0, 13 (king) 12.
    /// </summary>
    static int PhomRank(GameObject card)
    {
        return (card.GetComponent<CardController>()._cardValue - 1) % 13;
    }

    /// <summary>
    /// Keeps the meld in rank order (a run reads low to high) and slides every card to its place.
    /// </summary>
    void SortListCard()
    {
        ListCard.Sort((a, b) => (PhomRank(a) * 100 + a.GetComponent<CardController>()._cardValue).CompareTo(PhomRank(b) * 100 + b.GetComponent<CardController>()._cardValue));
        for (int i = 0; i < ListCard.Count; i++)
        {
            TweenPosition _twPos = TweenPosition.Begin(ListCard[i], 0.2f, new Vector3(i * CardDistance, 0f, 0f));
            _twPos.onFinished.Clear();
        }
    }
}
