using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A seat's hand: the card objects in ListCard, laid out in a row centred on this object. Cards
/// come as the server's codes joined by '#' ("12#25#3"); "-1" is a face-down card.
/// </summary>
public class OnhandCardController : MonoBehaviour
{
    public const string CARD_PREFAB = "prefab/card";
    public const string BLIND_CARD = "-1";

    /// <summary>
    /// True while a Xi To deal is being laid out; the table ignores round and turn checks until it
    /// ends.
    /// </summary>
    public static bool IsChiaBai = false;

    [SerializeField]
    public List<GameObject> ListCard = new List<GameObject>();

    // Hand-type label (CardTypeComponent) shown at the end of a match.
    [SerializeField]
    private GameObject CardType;

    [SerializeField]
    private Vector2 CardSize = new Vector2(70f, 96f);
    [SerializeField]
    private float CardDistance = 35f;

    private bool _isInteractive = true;
    // ResortListCardPlayer switches between rank order and suit order on each press.
    private bool _sortByValue = true;
    private Coroutine _chiaBaiRoutine;

    void Awake()
    {
        if (CardType != null)
        {
            CardType.SetActive(false);
        }
    }

    void OnDisable()
    {
        if (_chiaBaiRoutine != null)
        {
            _chiaBaiRoutine = null;
            IsChiaBai = false;
        }
    }

    public static string[] SplitCards(string cards)
    {
        if (string.IsNullOrEmpty(cards))
        {
            return new string[0];
        }
        return cards.Split(new string[] { "#" }, System.StringSplitOptions.RemoveEmptyEntries);
    }

    static string[] BlindCards(int count)
    {
        string[] _cards = new string[System.Math.Max(count, 0)];
        for (int i = 0; i < _cards.Length; i++)
        {
            _cards[i] = BLIND_CARD;
        }
        return _cards;
    }

    public static string CardName(int cardValue)
    {
        return cardValue > 0 ? "c" + cardValue : "card";
    }

    Vector3 GetCardPosition(int index, int count)
    {
        return new Vector3((index - (count - 1) / 2f) * CardDistance, 0f, 0f);
    }

    Vector3 GetStartPosition(GameObject centerCard)
    {
        return centerCard != null ? centerCard.transform.position : this.gameObject.transform.position;
    }

    static CardController GetCard(GameObject card)
    {
        return card.GetComponent<CardController>();
    }

    /// <summary>
    /// Adds cards at the end of the hand: each is made at startPos face down, flies to its slot
    /// and turns face up there if its code is positive. The cards already held close up to make
    /// room.
    /// </summary>
    protected List<GameObject> AddCards(string[] cards, Vector3 startPos)
    {
        List<string> _codes = new List<string>();
        for (int i = 0; i < cards.Length; i++)
        {
            short value;
            if (short.TryParse(cards[i], out value))
            {
                _codes.Add(cards[i]);
            }
            else
            {
                Debug.LogError("OnhandCardController: bad card code " + cards[i]);
            }
        }

        int total = ListCard.Count + _codes.Count;
        for (int i = 0; i < ListCard.Count; i++)
        {
            MoveCard(ListCard[i], GetCardPosition(i, total));
        }

        GameObject cardPrefab = Resources.Load(CARD_PREFAB) as GameObject;
        List<GameObject> _newCards = new List<GameObject>();
        for (int i = 0; i < _codes.Count; i++)
        {
            GameObject _card = (GameObject)Instantiate(cardPrefab, startPos, Quaternion.identity);
            _card.transform.SetParent(this.gameObject.transform);
            _card.transform.localScale = new Vector3(1f, 1f, 1f);
            _card.SetActive(true);

            CardController _cardController = GetCard(_card);
            _cardController.IsSelect = false;
            _cardController.OffCard();
            _card.name = CardName(short.Parse(_codes[i]));

            // The card prefab's button selects the card (CardController.selectCard); a card made
            // without one gets a button doing the same.
            Button _button;
            if (_card.GetComponents<Button>().Length == 0)
            {
                _button = _card.AddComponent<Button>();
                _button.onClick.AddListener(() => OnCardClick(_cardController));
            }
            else
            {
                _button = _card.GetComponent<Button>();
            }
            _button.interactable = _isInteractive;

            int index = ListCard.Count;
            ListCard.Add(_card);
            _newCards.Add(_card);
            _cardController.DrawCardToHand2(CardSize, _codes[i], index, this.gameObject, GetCardPosition(index, total));
        }
        return _newCards;
    }

    void OnCardClick(CardController card)
    {
        if (_isInteractive && card._cardValue > 0)
        {
            card.selectCard();
        }
    }

    /// <summary>
    /// Drops the selection without moving the card, for cards about to be laid out again.
    /// </summary>
    static void ClearSelect(CardController card)
    {
        card.IsSelect = false;
        Outline _outline = card.gameObject.GetComponent<Outline>();
        if (_outline != null)
        {
            _outline.enabled = false;
        }
    }

    static void MoveCard(GameObject card, Vector3 pos)
    {
        CardController _cardController = GetCard(card);
        ClearSelect(_cardController);
        _cardController.ResortPostionCard(pos);
    }

    void RelayoutCards()
    {
        for (int i = 0; i < ListCard.Count; i++)
        {
            MoveCard(ListCard[i], GetCardPosition(i, ListCard.Count));
        }
    }

    void RemoveCard(GameObject card)
    {
        ListCard.Remove(card);
        Destroy(card);
    }

    GameObject FindCard(int cardValue, List<GameObject> except)
    {
        for (int i = 0; i < ListCard.Count; i++)
        {
            if (GetCard(ListCard[i])._cardValue == cardValue && (except == null || !except.Contains(ListCard[i])))
            {
                return ListCard[i];
            }
        }
        return null;
    }

    void OpenCardAt(GameObject card, string cardValue, bool animation)
    {
        CardController _cardController = GetCard(card);
        if (animation)
        {
            _cardController.OpenCardWithAnimation(cardValue);
        }
        else
        {
            _cardController.OpenCard(cardValue);
        }
        card.name = CardName(_cardController._cardValue);
    }

    /// <summary>
    /// Shows the given codes on the hand: codes already face up stay, the others turn over the
    /// face-down cards in order, and any left over are added.
    /// </summary>
    void OpenCards(string[] cards, Vector3 startPos)
    {
        List<GameObject> _matched = new List<GameObject>();
        List<string> _rest = new List<string>();
        for (int i = 0; i < cards.Length; i++)
        {
            short value;
            if (!short.TryParse(cards[i], out value) || value <= 0)
            {
                continue;
            }
            GameObject _card = FindCard(value, _matched);
            if (_card != null)
            {
                _matched.Add(_card);
            }
            else
            {
                _rest.Add(cards[i]);
            }
        }

        List<string> _added = new List<string>();
        for (int i = 0; i < _rest.Count; i++)
        {
            GameObject _blind = FindCard(-1, _matched);
            if (_blind != null)
            {
                _matched.Add(_blind);
                OpenCardAt(_blind, _rest[i], true);
            }
            else
            {
                _added.Add(_rest[i]);
            }
        }
        if (_added.Count > 0)
        {
            AddCards(_added.ToArray(), startPos);
        }
    }

    void StartChiaBai()
    {
        if (!this.gameObject.activeInHierarchy)
        {
            return;
        }
        IsChiaBai = true;
        if (_chiaBaiRoutine != null)
        {
            StopCoroutine(_chiaBaiRoutine);
        }
        _chiaBaiRoutine = StartCoroutine(FinishChiaBai());
    }

    IEnumerator FinishChiaBai()
    {
        // The fly-in takes 0.1 seconds and the cards turn over 0.4 seconds after landing.
        yield return new WaitForSeconds(0.6f);
        _chiaBaiRoutine = null;
        IsChiaBai = false;
    }

    #region Tien Len

    public void DrawCard(GameObject centerCard, string cards)
    {
        ClearOnHandCard();
        AddCards(SplitCards(cards), GetStartPosition(centerCard));
    }

    public void DrawBlindCard(GameObject centerCard, int count)
    {
        ClearOnHandCard();
        AddCards(BlindCards(count), GetStartPosition(centerCard));
    }

    /// <summary>
    /// Replaces the hand, face-down or not, with the cards left at the end of the match.
    /// </summary>
    public void DrawCardEndGame(string cards, GameObject centerCard)
    {
        ClearOnHandCard();
        AddCards(SplitCards(cards), GetStartPosition(centerCard));
    }

    public void ClearOnHandCard()
    {
        for (int i = 0; i < ListCard.Count; i++)
        {
            if (ListCard[i] != null)
            {
                Destroy(ListCard[i]);
            }
        }
        ListCard.Clear();
        if (CardType != null)
        {
            CardType.SetActive(false);
        }
    }

    /// <summary>
    /// The selected cards' codes in hand order joined by '#', or an empty string when none is
    /// selected.
    /// </summary>
    public string GetListCardSelect()
    {
        List<string> _cards = new List<string>();
        for (int i = 0; i < ListCard.Count; i++)
        {
            CardController _cardController = GetCard(ListCard[i]);
            if (_cardController.IsSelect && _cardController._cardValue > 0)
            {
                _cards.Add(_cardController._cardValue.ToString());
            }
        }
        return string.Join("#", _cards.ToArray());
    }

    /// <summary>
    /// Takes the played cards out of the hand and closes the gap; the returned cards are destroyed
    /// at the end of the frame, the table shows the play with its own cards.
    /// </summary>
    public List<GameObject> GetListCardPlay(string cards)
    {
        List<GameObject> _listCardPlay = new List<GameObject>();
        string[] _cards = SplitCards(cards);
        for (int i = 0; i < _cards.Length; i++)
        {
            short value;
            if (!short.TryParse(_cards[i], out value))
            {
                continue;
            }
            GameObject _card = FindCard(value, _listCardPlay);
            if (_card != null)
            {
                _listCardPlay.Add(_card);
            }
        }
        for (int i = 0; i < _listCardPlay.Count; i++)
        {
            RemoveCard(_listCardPlay[i]);
        }
        RelayoutCards();
        return _listCardPlay;
    }

    public void DeSelectListCardSelect()
    {
        for (int i = 0; i < ListCard.Count; i++)
        {
            CardController _cardController = GetCard(ListCard[i]);
            if (_cardController.IsSelect)
            {
                _cardController.selectCard();
            }
        }
    }

    public void ResortListCardPlayer()
    {
        bool byValue = _sortByValue;
        ListCard.Sort((a, b) => SortKey(GetCard(a), byValue).CompareTo(SortKey(GetCard(b), byValue)));
        _sortByValue = !_sortByValue;
        RelayoutCards();
    }

    static int SortKey(CardController card, bool byValue)
    {
        if (byValue)
        {
            return card.GetCardByValue() * 100 + card.GetCardByType();
        }
        return card.GetCardByType() * 100 + card.GetCardByValue();
    }

    /// <summary>
    /// Resync against the server's hand: cards the server no longer lists are removed.
    /// </summary>
    public void CheckTlmnCard(string[] cards)
    {
        List<GameObject> _keep = new List<GameObject>();
        for (int i = 0; i < cards.Length; i++)
        {
            short value;
            if (!short.TryParse(cards[i], out value))
            {
                continue;
            }
            GameObject _card = FindCard(value, _keep);
            if (_card != null)
            {
                _keep.Add(_card);
            }
        }
        List<GameObject> _remove = ListCard.FindAll(card => !_keep.Contains(card));
        for (int i = 0; i < _remove.Count; i++)
        {
            RemoveCard(_remove[i]);
        }
        RelayoutCards();
    }

    public void setIsInteractive(bool isInteractive)
    {
        _isInteractive = isInteractive;
        for (int i = 0; i < ListCard.Count; i++)
        {
            Button[] _buttons = ListCard[i].GetComponents<Button>();
            for (int j = 0; j < _buttons.Length; j++)
            {
                _buttons[j].interactable = isInteractive;
            }
        }
    }

    #endregion

    #region Phom

    /// <summary>
    /// Called by a card when it becomes selected. Outside laying down or adding to melds only one
    /// card, the one to discard, may be selected.
    /// </summary>
    public void PhomSelectCard(CardController cardSelect)
    {
        if (PlayPhomController.isHaBai || PlayPhomController.isGuiBai)
        {
            return;
        }
        for (int i = 0; i < ListCard.Count; i++)
        {
            CardController _cardController = GetCard(ListCard[i]);
            if (_cardController != cardSelect && _cardController.IsSelect)
            {
                _cardController.selectCard();
            }
        }
    }

    /// <summary>
    /// A drawn or eaten card joins the hand at the end ("-1" face down: another player's draw).
    /// </summary>
    public void PhomAddCard(GameObject centerCard, string cards)
    {
        AddCards(SplitCards(cards), GetStartPosition(centerCard));
    }

    /// <summary>
    /// Takes the cards a player discards, lays down or sends out of the hand and closes the gap; a
    /// code the hand does not show takes a face-down card instead (another player's hand).
    /// </summary>
    public List<GameObject> PhomPlayCard(string cards)
    {
        List<GameObject> _listCard = new List<GameObject>();
        string[] _cards = SplitCards(cards);
        for (int i = 0; i < _cards.Length; i++)
        {
            short value;
            if (!short.TryParse(_cards[i], out value))
            {
                continue;
            }
            GameObject _card = FindCard(value, _listCard) ?? FindCard(-1, _listCard);
            if (_card != null)
            {
                _listCard.Add(_card);
            }
        }
        for (int i = 0; i < _listCard.Count; i++)
        {
            RemoveCard(_listCard[i]);
        }
        RelayoutCards();
        return _listCard;
    }

    #endregion

    #region Xi To

    public void DrawXitoCard(GameObject centerCard, string cards)
    {
        ClearOnHandCard();
        AddCards(SplitCards(cards), GetStartPosition(centerCard));
        StartChiaBai();
    }

    /// <summary>
    /// Adds count face-down cards to the hand.
    /// </summary>
    public void DrawXitoBlindCard(GameObject centerCard, int count)
    {
        AddCards(BlindCards(count), GetStartPosition(centerCard));
        StartChiaBai();
    }

    public void XiToAddNewCard(GameObject centerCard, string cards)
    {
        AddCards(SplitCards(cards), GetStartPosition(centerCard));
        StartChiaBai();
    }

    /// <summary>
    /// On rejoin the hand holds the player's first cards; cards is the table's view of the whole
    /// hand ("-1" for the ones others cannot see), and the later cards missing from the hand are
    /// added.
    /// </summary>
    public void XitoRejoindDrawCard(string cards)
    {
        string[] _cards = SplitCards(cards);
        List<GameObject> _matched = new List<GameObject>();
        List<string> _missing = new List<string>();
        for (int i = 0; i < _cards.Length; i++)
        {
            short value;
            if (!short.TryParse(_cards[i], out value) || value <= 0)
            {
                continue;
            }
            GameObject _card = FindCard(value, _matched);
            if (_card != null)
            {
                _matched.Add(_card);
            }
            else
            {
                _missing.Add(_cards[i]);
            }
        }
        if (_missing.Count > 0)
        {
            AddCards(_missing.ToArray(), this.gameObject.transform.position);
        }
    }

    /// <summary>
    /// Outlines the cards listed in cards (the ones making the hand type) and clears the others.
    /// </summary>
    public void ShowForcusCard(string cards)
    {
        List<string> _cards = new List<string>(SplitCards(cards));
        for (int i = 0; i < ListCard.Count; i++)
        {
            CardController _cardController = GetCard(ListCard[i]);
            Outline _outline = ListCard[i].GetComponent<Outline>();
            if (_cards.Contains(_cardController._cardValue.ToString()))
            {
                _cardController.DrawForcusCard();
            }
            else if (_outline != null)
            {
                _outline.enabled = false;
            }
        }
    }

    /// <summary>
    /// Turns the given cards face up: a card already in the hand is refreshed, otherwise the first
    /// face-down card takes the code, otherwise the card is added.
    /// </summary>
    public void OpenCard(string cards)
    {
        string[] _cards = SplitCards(cards);
        for (int i = 0; i < _cards.Length; i++)
        {
            short value;
            if (!short.TryParse(_cards[i], out value) || value <= 0)
            {
                continue;
            }
            GameObject _card = FindCard(value, null);
            if (_card == null)
            {
                _card = FindCard(-1, null);
            }
            if (_card != null)
            {
                OpenCardAt(_card, _cards[i], false);
            }
            else
            {
                AddCards(new string[] { _cards[i] }, this.gameObject.transform.position);
            }
        }
    }

    /// <summary>
    /// A fold: every card is turned face down.
    /// </summary>
    public void OffOnCard()
    {
        for (int i = 0; i < ListCard.Count; i++)
        {
            CardController _cardController = GetCard(ListCard[i]);
            ClearSelect(_cardController);
            _cardController.OffCard();
            ListCard[i].name = CardName(-1);
        }
    }

    /// <summary>
    /// Turns the card at index face up with the given code (another player showing a card).
    /// </summary>
    public void OpenBlind(int index, string card)
    {
        string[] _cards = SplitCards(card);
        if (_cards.Length == 0)
        {
            return;
        }
        if (index >= 0 && index < ListCard.Count)
        {
            OpenCardAt(ListCard[index], _cards[0], true);
        }
        else
        {
            AddCards(new string[] { _cards[0] }, this.gameObject.transform.position);
        }
    }

    public void OpenCardXitoEndGame(GameObject centerCard, string cards)
    {
        OpenCards(SplitCards(cards), GetStartPosition(centerCard));
    }

    public void UpdateXiToTypeCard(int cardType)
    {
        if (CardType == null)
        {
            return;
        }
        CardType.SetActive(cardType > 0);
        if (cardType > 0)
        {
            CardType.GetComponent<CardTypeComponent>().SetCardType(cardType);
        }
    }

    #endregion

    #region Lieng

    public void DrawLiengCard(GameObject centerCard, string cards)
    {
        ClearOnHandCard();
        AddCards(SplitCards(cards), GetStartPosition(centerCard));
    }

    public void DrawLiengBlindCard(GameObject centerCard, int count)
    {
        ClearOnHandCard();
        AddCards(BlindCards(count), GetStartPosition(centerCard));
    }

    public void OpenCardEndGame(string cards)
    {
        OpenCards(SplitCards(cards), this.gameObject.transform.position);
    }

    #endregion
}
