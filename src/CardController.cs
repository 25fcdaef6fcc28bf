/*
 * Animates one card image. A draw moves the card into place, reparents it to the hand and then
 * flips it face up; other calls tint, reveal, hide, select or re-sort it. Draw and re-sort chain
 * through tween finish callbacks and coroutines to FinishFlipCardCard, which loads the face sprite
 * from Card/c plus _cardValue and turns the card back flat. Values of _cardValue above zero have a
 * face sprite, while zero or below skip every face load. GetCardByType and GetCardByValue turn the
 * same code into sort keys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardController : MonoBehaviour
{
    [SerializeField]
    public bool IsSelect;
    [SerializeField]
    bool IsOpen;
    /// <summary>
    /// Holds the card code parsed from a numeric string; OffCard sets it to -1 to mark a face-down
    /// card.
    /// </summary>
    [SerializeField]
    public int _cardValue;
    private GameObject _OnhandCard;

    private float _AnimationTime = 0.1f;

    /// <summary>
    /// Holds the last target set by DrawCardToHand2 or ResortPostionCard.
    /// </summary>
    public Vector3 _onHandPos = new Vector3(0, 0, 0);

    public void setOnHandCard(GameObject onHand)
    {
        this._OnhandCard = onHand;
    }


    public void DrawCardToHand2(Vector2 size, string cardValue, int i, GameObject OnhandCard, Vector3 _cardPos)
    {
        RectTransform _rectTransform = this.gameObject.GetComponent<RectTransform>();
        _rectTransform.sizeDelta = size;


        TweenTransform _twTransform = 
            TweenTransform.Begin(this.gameObject, _AnimationTime, this.gameObject.GetComponent<RectTransform>().transform, _rectTransform.transform);
        _twTransform.onFinished.Clear();

        // short.Parse throws on non-numeric text and on values outside the short range.
        this._cardValue = short.Parse(cardValue);
       

        this._OnhandCard = OnhandCard;

        TweenPosition _twPos = TweenPosition.Begin(this.gameObject, _AnimationTime, _cardPos);
        _twPos.onFinished.Clear();
        // When the move lands, FinishDrawCard reparents the card and starts the flip.
        EventDelegate.Add(_twPos.onFinished, FinishDrawCard);
        this._onHandPos = _cardPos;
    }
    public void DrawCardToHand(GameObject OnhandCard, string cardValue, Vector2 size)
    {
        // handPos is used only by the debug logs; the card itself is tweened to the zero vector.
        Vector3 handPos = OnhandCard.transform.position;
        
        MPHelper.DebugLog("pos1: " + this.gameObject.transform.position.ToString());
        MPHelper.DebugLog("pos2: " + handPos.ToString());
        RectTransform _rectTransform = this.gameObject.GetComponent<RectTransform>();
        _rectTransform.sizeDelta = size;


        TweenTransform _twTransform =
            TweenTransform.Begin(this.gameObject, _AnimationTime, this.gameObject.GetComponent<RectTransform>().transform, _rectTransform.transform);
        _twTransform.onFinished.Clear();

        this._cardValue = short.Parse(cardValue);
       
        this._OnhandCard = OnhandCard;

        TweenPosition _twPos = TweenPosition.Begin(this.gameObject, _AnimationTime, new Vector3(0, 0, 0));
        _twPos.onFinished.Clear();
        EventDelegate.Add(_twPos.onFinished, FinishDrawCard);
    }

    IEnumerator setCardImage()
    {
        if (_cardValue > 0)
        {
            yield return new WaitForSeconds(0.12f);
            Sprite cardImage = Resources.Load("Card/c" + _cardValue.ToString(), typeof(Sprite)) as Sprite;
            this.gameObject.GetComponent<Image>().sprite = cardImage;
        }
    }
    IEnumerator FinishDrawCardGetPoker()
    {
        // Waits 0.4 s after landing before the flip starts.
        yield return new WaitForSeconds(0.4f);
        if (_cardValue > 0)
        {
            // With an Animator, the sprite swaps 0.12 s after the CardOpen animation starts.
            // Without one, the card turns to 60 degrees on y over 0.2 s, then FinishFlipCardCard
            // swaps the sprite and turns it back.
            if (this.gameObject.GetComponent<Animator>() != null)
            {
                this.gameObject.GetComponent<Animator>().Play("CardOpen");
                StartCoroutine(setCardImage());
            }
            else
            {
                Vector3 _localRotation = this.gameObject.transform.localEulerAngles;

                TweenRotation _twRotation = TweenRotation.Begin(this.gameObject, 0.2f, Quaternion.Euler(new Vector3(_localRotation.x, 60f, _localRotation.z)));
                _twRotation.onFinished.Clear();
                EventDelegate.Add(_twRotation.onFinished, FinishFlipCardCard);
            }
        }
        yield return new WaitForSeconds(1f);
        // Removes the rotation tween component a second later so that it does not stay on the
        // card.
        if (this.gameObject.GetComponent<TweenRotation>() != null)
        {
            Destroy(this.gameObject.GetComponent<TweenRotation>());
        }
    }

    void FinishDrawCard()
    {
        StartCoroutine(FinishDrawCardGetPoker());
        // Needs _OnhandCard to have been set by a draw call or by setOnHandCard.
        gameObject.transform.SetParent(_OnhandCard.transform);
    }
    void FinishFlipCardCard()
    {
        if (_cardValue > 0)
        {
            // For example, code 15 loads Card/c15.
            Sprite cardImage = Resources.Load("Card/c" + _cardValue.ToString(), typeof(Sprite)) as Sprite;
            this.gameObject.GetComponent<Image>().sprite = cardImage;
                Vector3 _localRotation = this.gameObject.transform.localEulerAngles;

                TweenRotation _twRotation = TweenRotation.Begin(this.gameObject, 0.2f, Quaternion.Euler(new Vector3(_localRotation.x, 0f, _localRotation.z)));

            _twRotation.onFinished.Clear();
        }
    }
    public void FadeCard()
    {
        Image _image = this.gameObject.GetComponent<Image>();
        _image.color = Color.gray;
    }
    public void OpenCard(string cardValue)
    {
        Image _image = this.gameObject.GetComponent<Image>();
        _image.color = Color.white;
        this._cardValue = short.Parse(cardValue);
        Sprite cardImage = Resources.Load("Card/c" + _cardValue.ToString(), typeof(Sprite)) as Sprite;
        this.gameObject.GetComponent<Image>().sprite = cardImage;
    }


    public void OffCard()
    {
        Image _image = this.gameObject.GetComponent<Image>();
        _image.color = Color.white;
        // The value -1 makes later flips skip the face sprite, since they require a value above
        // zero.
        this._cardValue = -1;
        Sprite cardImage = Resources.Load("Card/card_default", typeof(Sprite)) as Sprite;
        this.gameObject.GetComponent<Image>().sprite = cardImage;
    }
    public void OpenCardWithAnimation(string cardValue)
    {
        this._cardValue = short.Parse(cardValue);

        if (this.gameObject.GetComponent<Animator>() != null)
        {
            this.gameObject.GetComponent<Animator>().Play("CardOpen");
            StartCoroutine(setCardImage());
        }
        else
        {
            Vector3 _localRotation = this.gameObject.transform.localEulerAngles;

            TweenRotation _twRotation = TweenRotation.Begin(this.gameObject, 0.2f, Quaternion.Euler(new Vector3(_localRotation.x, 60f, _localRotation.z)));
            _twRotation.onFinished.Clear();
            EventDelegate.Add(_twRotation.onFinished, FinishFlipCardCard);
        }
    }

    public void DrawForcusCard()
    {
        Outline enableOutLine = this.gameObject.GetComponent<Outline>();
        enableOutLine.enabled = true;
    }

    public void selectCard()
    {
        IsSelect = !IsSelect;
        Debug.Log("select :" + IsSelect.ToString());
        // Selecting lifts the card 15 units and shows its outline, and deselecting lowers it 15
        // and hides the outline. Each pair of calls therefore returns the card to its starting
        // height. Only a select in the game with id ENUM_BAI_PHOM notifies the hand.
        if (IsSelect)
        {
            RectTransform _rectTransform = this.gameObject.GetComponent<RectTransform>();
            this.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(_rectTransform.localPosition.x, _rectTransform.localPosition.y + 15f, _rectTransform.localPosition.z);

            Outline enableOutLine = this.gameObject.GetComponent<Outline>();
            enableOutLine.enabled = true;
            if (BaseGameController.appConfig.gameID == (int)GameList.ENUM_BAI_PHOM && _OnhandCard != null)
            {
                _OnhandCard.GetComponent<OnhandCardController>().PhomSelectCard(this);
            }
        }
        else
        {
            RectTransform _rectTransform = this.gameObject.GetComponent<RectTransform>();
            this.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(_rectTransform.localPosition.x, _rectTransform.localPosition.y - 15f, _rectTransform.localPosition.z);

            Outline enableOutLine = this.gameObject.GetComponent<Outline>();
            enableOutLine.enabled = false;
        }

    }



    public void ResortPostionCard(Vector3 _newPos)
    {
        TweenPosition _twPos = TweenPosition.Begin(this.gameObject, 0.15f, _newPos);
        _twPos.onFinished.Clear();
        // A re-sort ends in FinishDrawCard2, unlike a draw. It waits 0.1 s and turns the card to
        // 90 degrees on y before FinishFlipCardCard shows the face.
        EventDelegate.Add(_twPos.onFinished, FinishDrawCard2);
        this._onHandPos = _newPos;
    }

    IEnumerator FinishDrawCard3()
    {
        yield return new WaitForSeconds(0.1f);

        if (_cardValue > 0)
        {
            TweenRotation _twRotation = TweenRotation.Begin(this.gameObject, 0.1f, Quaternion.Euler(new Vector3(0f, 90f, 0f)));
            _twRotation.onFinished.Clear();

            EventDelegate.Add(_twRotation.onFinished, FinishFlipCardCard);
        }

    }

    void FinishDrawCard2()
    {
        StartCoroutine(FinishDrawCard3());


    }
    public int GetCardByType()
    {
        // Codes of zero or below give 0.
        if (_cardValue <= 0)
        {
            return 0;
        }
        int temp = 0;
        // For example, 3 becomes 16 here, with remainder 3, so the result is 14. 14 becomes 1,
        // with remainder 1, giving 13. 26 becomes 13, with remainder 0, giving 11. 27 stays as it
        // is, with remainder 1, giving 39.
        if (_cardValue >= 1 && _cardValue <= 13) // 1-13 : rô
        {
            temp = _cardValue + 13;  //  rô bi -> bich
        }
        else if (_cardValue >= 14 && _cardValue <= 26) //14 -26 co 
        {
            temp = _cardValue - 13;  // co bi -> chuon
        }

        else
        {
            temp = _cardValue;
        }

        // Remainders 1 and 2 move up to the next multiple of 13, so 14 gives 26 and 15 also gives
        // 26; every other value drops by 2.
        if (temp % 13 == 1 || temp % 13 == 2)
        {
            temp = temp + 13 - temp % 13;
        }
        else
        {
            temp -= 2;
        }

        return temp;
    }

    //get value of card 3..,13 2 A
    public int GetCardByValue()
    {
        // Rank within the suit, with 0, 1 and 2 (king, ace, two) lifted by 13 to 13, 14 and 15;
        // for example 15 gives 2 then 15.
        int temp = _cardValue % 13;
        if(temp == 0 || temp == 1 || temp == 2)
        {
            temp += 13;
        }
        return temp;
    }

}
