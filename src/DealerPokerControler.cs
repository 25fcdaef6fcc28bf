/*
 * Shows the dealer's text in a UI Text field.
 */
using UnityEngine;
using UnityEngine.UI;

class DealerPokerControler: MonoBehaviour {

    [SerializeField]
    public Text data;

    public void updateText(string text)
    {
        data.text = text;
    }

}
