/*
 * Holds Phom round state parsed from a join snapshot. Keys "i", "o" and "p" must be present; "x",
 * "y" and "u" are optional and keep earlier values when absent.
 */
using System.Collections;
using UnityEngine;

public class PhomComponent
{
    [SerializeField]
    public int phomStatus;

    [SerializeField]
    public int RemainCard;

    [SerializeField]
    public string onHandPhom;

    [SerializeField]
    public int lastPlayerTurn;

    [SerializeField]
    public string lastCard;

    [SerializeField]
    public string sendCard;

    public void pasterDataMatch(IDictionary respone){
		
		this.phomStatus = short.Parse(respone["i"].ToString());
		this.RemainCard = short.Parse(respone["o"].ToString());
		this.onHandPhom = respone[ "p"].ToString();

		if (respone ["x"] != null) {
			this.lastPlayerTurn = int.Parse(respone["x"].ToString());
		}
		if (respone ["y"] != null) {
			this.lastCard = respone["y"].ToString ();
		}
		if (respone ["u"] != null) {
			this.sendCard = respone["u"].ToString ();
		}

	}
}
