/*
 * Shows played card groups as a small stack in the table centre. SetPlayingCard creates a card,
 * fills it from the card string and tweens it to the origin. When that tween ends,
 * SortListCardPlay trims the oldest card and lays out the rest. All methods share ListCardPlay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CenterCardPlaying : MonoBehaviour
{

    [SerializeField] GameObject _TienLenCardPlaying;

    [SerializeField] List<GameObject> ListCardPlay = new List<GameObject>();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    [ContextMenu("PlayingCard")]
    public void SetPlayingCard(string card, List<GameObject> listCard, Vector3 startPos)
    {
        // A null card string is replaced by a fixed test value and start position, so the
        // context-menu entry has data to show.
        if (card == null)
        {
            card = "1#2#4#8"; startPos = new Vector3(100f, 0f, 0f);
        }
        var CardInstance = Instantiate(_TienLenCardPlaying);
        CardInstance.transform.SetParent(this.gameObject.transform);
        CardInstance.transform.localScale = new Vector3(1f, 1f, 1f);
        CardInstance.GetComponent<TienLenCardPlaying>().setCardPlaying(card);
        CardInstance.transform.position = startPos;
        ListCardPlay.Add(CardInstance);
        TweenPosition tween = TweenPosition.Begin(CardInstance, 0.3f, new Vector3(0f, 0f, 0f));
        // Clearing first means only SortListCardPlay runs when this tween ends.
        tween.onFinished.Clear();
        EventDelegate.Add(tween.onFinished, SortListCardPlay);
    }

    //lan lon - vanh ruot cao thap cach nhau mot khoang tu phia duoi len
    [ContextMenu("SortCard")]
    void SortListCardPlay()
    {

        // Only one card is removed per call, so with one call per added card the list holds at
        // most three after sorting.
        if (ListCardPlay.Count > 3)
        {
            Destroy(ListCardPlay[0]); ListCardPlay.Remove(ListCardPlay[0]);
        }

        // Goes from newest to oldest. With three cards, the newest goes to y 0, the next to y 30
        // and the oldest to y 60, and every card but the newest is faded.
        for (int i = 0; i < ListCardPlay.Count; i++)
        {

            GameObject cardSelect = ListCardPlay[(ListCardPlay.Count - i - 1)];


            if (i > 0 && cardSelect != null)
            {
                cardSelect.GetComponent<TienLenCardPlaying>().FadeCard();
            }

            if (cardSelect != null)
            {

                TweenPosition tween = TweenPosition.Begin(cardSelect, 0.2f, new Vector3(0f, i * 30, 0f));
                tween.onFinished.Clear();
            }
        }
    }

    public void ResetCardPlay()
    {
        for (int i = 0; i < ListCardPlay.Count; i++)
        {
            Destroy(ListCardPlay[i]);
        }
        ListCardPlay.Clear();
    }

    IEnumerator RemoveCardTLMN2()
    {
        // The one-second wait makes this a delayed version of ResetCardPlay.
        yield return new WaitForSeconds(1.0f);

        for (int i = 0; i < ListCardPlay.Count; i++)
        {
            Destroy(ListCardPlay[i]);
        }
        ListCardPlay.Clear();
    }

    public void RemoveCardTLMN()
    {
        StartCoroutine(RemoveCardTLMN2());
    }

}
