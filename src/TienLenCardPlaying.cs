/*
 * Lays out a played set of cards from one string and can grey them all. Cards built by
 * setCardPlaying pile up in ListCard, which FadeCard walks through.
 */
using System.Collections.Generic;
using UnityEngine;

public class TienLenCardPlaying : MonoBehaviour
{
	[SerializeField]
	 private GameObject Card;
	[SerializeField]
	private List<GameObject> ListCard  = new List<GameObject>();


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void setCardPlaying (string cardsValue)
	{
		// Codes are separated by #, and empty pieces are dropped, so "12#5#" gives two cards.
		string[] _cards = cardsValue.Split (new string[]{ "#" }, System.StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < _cards.Length; i++) {
			GameObject _newCard = Instantiate (Card, Card.transform.position, Quaternion.identity) as GameObject;
			_newCard.transform.SetParent (this.gameObject.transform);
			_newCard.SetActive (true);
			_newCard.GetComponent<CardController> ().OpenCard (_cards[i]);
			_newCard.transform.localScale = new Vector3 (1f, 1f, 1f);
			ListCard.Add(_newCard);

			// The first card tilts to 10 degrees over 0.2 s. Even positions from 2 onward are set
			// to -10 at once, and odd positions stay straight.
			if (i == 0) {
				TweenRotation _twRotation2 = TweenRotation.Begin (_newCard, 0.2f, Quaternion.Euler (new Vector3 (0f, 0f, 10f)));
				_twRotation2.onFinished.Clear ();
			} else if (i>0 && i % 2 == 0) {
				_newCard.transform.localRotation = Quaternion.Euler (new Vector3 (0f, 0f, -10f));
			}

		}
	}
	public void FadeCard ()
	{
		for(int i=0;i<ListCard.Count;i++){
			GameObject _card = ListCard [i];
			_card.GetComponent<CardController> ().FadeCard ();
	}
  }
}
