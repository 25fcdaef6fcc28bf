/*
 * Copies the entry under key "11" of a response into cards as text, and leaves cards unchanged
 * when that entry is null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class XiToComponent
{
    [SerializeField]
    public string cards;

    public XiToComponent()
    {
    }

    public void PasterDataMatchJoind(IDictionary respone)
    {
        if (respone["11"] != null)
        {
            cards = respone["11"].ToString();
        }
    }
}
