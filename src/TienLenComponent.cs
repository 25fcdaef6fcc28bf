using System.Collections;
using UnityEngine;

/// <summary>
/// Tien Len state carried by the join reply of a match in progress: the player's hand ("11") and
/// the cards last played on the table ("lastCards"). The table uses each once and then clears it.
/// </summary>
public class TienLenComponent
{
    [SerializeField]
    public string cards = string.Empty;

    [SerializeField]
    public string lastCards = string.Empty;

    public void PasterDataMatchJoind(IDictionary respone)
    {
        // A missing key leaves the previous value.
        if (respone["11"] != null)
        {
            cards = respone["11"].ToString();
        }
        if (respone["lastCards"] != null)
        {
            lastCards = respone["lastCards"].ToString();
        }
    }
}
