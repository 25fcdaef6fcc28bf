/*
 * Holds DealerId, SBId, BBId, the bet limits, the total bet and the GeneralCard string.
 * pasterDataMatch fills them and reset zeroes and empties them.
 */
using System.Collections;
using UnityEngine;

public class PokerComponent
{
    [SerializeField]
    public long DealerId;

    [SerializeField]
    public long SBId;

    [SerializeField]
    public long BBId;

    [SerializeField]
    public long MinOnBet;

    [SerializeField]
    public long MaxOnBet;

    [SerializeField]
    public long TotalBet;

    [SerializeField]
    public string GeneralCard;

    public void pasterDataMatch(IDictionary respone){
		this.DealerId = long.Parse (respone ["a"].ToString ());
		this.SBId = long.Parse (respone ["b"].ToString ());
		this.BBId = long.Parse (respone ["c"].ToString ());
		this.MinOnBet = long.Parse (respone ["g"].ToString ());
		this.MaxOnBet = long.Parse (respone ["h"].ToString ());
		this.TotalBet = long.Parse (respone ["e"].ToString ());
		this.GeneralCard =respone ["d"].ToString ();
	}


    public void reset()
    {
        this.DealerId = 0;
        this.SBId = 0;
        this.BBId = 0;
        this.MinOnBet = 0;
        this.MaxOnBet = 0;
        this.TotalBet = 0;
        this.GeneralCard = string.Empty;
       
    }

    /// <summary>
    /// A card shorter than four characters gets a "#" in front before being appended, so "45" added
    /// to "#12" gives "#12#45". The new string is both stored and returned, and a null GeneralCard
    /// acts as empty.
    /// </summary>
    public string addCard(string card)
    {
        if (card.Length < 4)
        {
            card = "#" + card;
        }
        return this.GeneralCard = this.GeneralCard + card;
    }
}
