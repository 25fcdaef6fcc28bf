using UnityEngine;

/// <summary>
/// The hand of a Poker or Ba Cay seat, and the Poker board: the deal, the cards turned over during
/// and at the end of a match, and the hand-type label.
/// </summary>
public class PokerOnhandCardController : OnhandCardController
{
    /// <summary>
    /// Shows the label of a Poker hand type (CardTypeComponent codes 52 to 61); any other code
    /// hides it.
    /// </summary>
    public void updateTypeCard(int cardType)
    {
        bool isHandType = cardType >= CardTypeComponent.CARD_BAI_CAO && cardType <= CardTypeComponent.CARDS_SANH_VUA;
        UpdateXiToTypeCard(isHandType ? cardType : 0);
    }

    /// <summary>
    /// Replaces the hand with the dealt cards, face-down ones given as "-1".
    /// </summary>
    public void DrawCardBacayDealer(GameObject centerCard, string cards, float time, bool isOpen, float distance = 0f)
    {
        DrawCard(centerCard, cards);
    }

    /// <summary>
    /// Adds cards after the ones held, such as the board's next community cards.
    /// </summary>
    public void PokerAddNewCard(GameObject centerCard, string cards, float time)
    {
        AddCards(SplitCards(cards), centerCard.transform.position);
    }

    public void DrawBaCayBlindCard(GameObject centerCard, int count, float time)
    {
        DrawLiengBlindCard(centerCard, count);
    }

    /// <summary>
    /// The player's own face-down cards turn over once the bet is placed.
    /// </summary>
    public void OpenCardBacayWhenCall(string cards, float time)
    {
        OpenCardEndGame(cards);
    }

    public void OpenCardBacayEndGame(string cards, float time)
    {
        OpenCardEndGame(cards);
    }

    public void OpenCardEndGameScale(string cards, float scale)
    {
        OpenCardEndGame(cards);
    }

    /// <summary>
    /// The end of a Poker hand: the cards are shown and those making the best hand outlined; a
    /// losing hand is greyed.
    /// </summary>
    public void updateCardPokerEndMatch(string cards, string focusCards, bool isLose, bool isBoard)
    {
        OpenCardEndGame(cards);
        ShowForcusCard(focusCards);
        if (isLose)
        {
            for (int i = 0; i < ListCard.Count; i++)
            {
                ListCard[i].GetComponent<CardController>().FadeCard();
            }
        }
    }
}
