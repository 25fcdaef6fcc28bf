using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A money amount ("+1,000" or "-500") that floats up from where it is shown; its owner destroys it.
/// </summary>
public class NumberController : MonoBehaviour
{
    [SerializeField]
    private Text LblNumber;

    public void Init(long number)
    {
        if (LblNumber == null)
        {
            LblNumber = GetComponentInChildren<Text>();
        }
        LblNumber.text = MPHelper.FormatMoney2(number);

        TweenPosition _twPos = TweenPosition.Begin(this.gameObject, 1f, this.gameObject.transform.localPosition + new Vector3(0f, 50f, 0f));
        _twPos.onFinished.Clear();
    }
}
