/*
 * Holds table match state: the dealer, the match status and a map of pots keyed by PotID.
 * pasterDataMatch and pasterDataSyncBetMoney rebuild the map from a response list, and Initcommon
 * seeds pots 1 to 6 at zero.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class PotModel
{
    [SerializeField]
    public int PotID;
    [SerializeField]
    public long PotTotalBet;
    [SerializeField]
    public long PotPlayerBet;
}

public class XocDiaComponent
{
    [SerializeField]
    public int DealerId;
    [SerializeField]
    public int LastdealerID;
    [SerializeField]
    public int MatchStatus;
        [SerializeField]
    public int PotBuy;
    [SerializeField]
    public Dictionary<int, PotModel> ListPot = new Dictionary<int, PotModel>();
    public XocDiaComponent()
    {
    }

    public void pasterDataMatch(IDictionary respone)
    {
        // Values go through ToString and then Parse, so both numbers and numeric strings work; any
        // other text throws.
        DealerId = int.Parse(respone["dealerId"].ToString());
        MatchStatus = int.Parse(respone["matchStatus"].ToString());
        IList listPot = (IList)respone["10"];
        // The map is emptied first, so pots missing from the response disappear; a repeated PotID
        // keeps its last entry.
        ListPot.Clear();
        for (int i = 0; i < listPot.Count; i++)
        {
            IDictionary potData = (IDictionary)listPot[i];
            PotModel _pot = new PotModel();
            _pot.PotID = int.Parse(potData["7"].ToString());
            _pot.PotTotalBet = long.Parse(potData["6"].ToString());
            _pot.PotPlayerBet = long.Parse(potData["5"].ToString());
            ListPot[_pot.PotID] = _pot;
        }
    }

    public void pasterDataSyncBetMoney (IDictionary respone)
    {
        // Rebuilds the pots the same way as pasterDataMatch but leaves DealerId and MatchStatus
        // unchanged.
        IList listPot = (IList)respone["10"];
        ListPot.Clear();
        for (int i = 0; i < listPot.Count; i++)
        {
            IDictionary potData = (IDictionary)listPot[i];
            PotModel _pot = new PotModel();
            _pot.PotID = int.Parse(potData["7"].ToString());
            _pot.PotTotalBet = long.Parse(potData["6"].ToString());
            _pot.PotPlayerBet = long.Parse(potData["5"].ToString());
            ListPot[_pot.PotID] = _pot;
        }
    }

    public void Initcommon()
    {
        DealerId = 0;
        MatchStatus = 1;
        // Overwrites keys 1 to 6 without clearing, so any other pot ids already in ListPot stay.
        for (int i = 1; i <= 6; i++)
        {
            PotModel pot = new PotModel();
            pot.PotID = i;
            pot.PotTotalBet = 0;
            pot.PotPlayerBet = 0;
            ListPot[pot.PotID] = pot;
        }
    }
}
