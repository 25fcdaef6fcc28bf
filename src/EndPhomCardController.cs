/*
 * Sends meld cards to one of the meld slots in ListPhom, chosen by index. Each method looks up the
 * slot by phomID and passes the call to its PhomPlayCardController. The own-player methods take
 * card objects. The other-player methods take a card string, a card prefab and a start position.
 * An out-of-range phomID throws from the list indexer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class EndPhomCardController : MonoBehaviour {
    [SerializeField]
    public List<GameObject> ListPhom = new List<GameObject>();
	
    public void AddPhomCard(List<GameObject> _listCard,int phomID)
    {
        GameObject ListBo = ListPhom[phomID];
        ListBo.GetComponent<PhomPlayCardController>().SetPhomCard(_listCard);
    }

    public void AddPhomCardOtherPlayer(string Cards,int phomID, GameObject cardInstance, Vector3 startPos)
    {
        GameObject ListBo = ListPhom[phomID];
        ListBo.GetComponent<PhomPlayCardController>().SetPhomCardOtherPlayer(Cards, cardInstance, startPos);
    }

    public void AddGuiPhomCard(List<GameObject> _listCard, int phomID)
    {
        GameObject ListBo = ListPhom[phomID];
        ListBo.GetComponent<PhomPlayCardController>().AddPhomGuiCard(_listCard);

    }

    public void AddGuiPhomCardOtherPlayer(string Cards, int phomID, GameObject cardInstance, Vector3 startPos)
    {
        GameObject ListBo = ListPhom[phomID];
        ListBo.GetComponent<PhomPlayCardController>().SetPhomGuiCardOtherPlayer(Cards, cardInstance, startPos);
    }
}
