/*
 * Shows a countdown by tweening an Image's fill amount down to 0 over a duration. startCounter
 * picks that duration from the game ID, and PhomBocBaiCounter always uses 15 s. Both fill the
 * serialized image and call CountingDown, which tweens the Image on this same object. StopCounter
 * empties the serialized image and zeroes the timer.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CircularProgressImage : MonoBehaviour {

    /// <summary>
    /// Also the divisor in BeginCouter, so a 20 s count maps onto the full 0–1 fill range.
    /// </summary>
    public const float DEFAULT_COUNTDOWN_TIME = 20;
    [SerializeField]
    private Image circularSilder;

    [SerializeField]
    private float TimeCounter = 0;
    [SerializeField]
    private float _timeTick = 0.1f;
    void Start()
    {
        circularSilder.fillAmount = 0;
    }

    public void CountingDown(bool isStart, float duration)
    {
        if (GetComponent<TweenFillAmount>() != null)
        {
            TweenFillAmount _tw = GetComponent<TweenFillAmount>();
            _tw.from = 0;
        }

        if (isStart)
        {
            GetComponent<Image>().fillAmount = 1;

            // Tweens from the fill of 1 set just above down to 0 over duration; clearing
            // onFinished leaves no callback when it ends.
            TweenFillAmount tw = TweenFillAmount.Begin(this.gameObject, duration, 0);

            tw.onFinished.Clear();


        }
        else
        {
            TweenFillAmount tw2 = GetComponent<TweenFillAmount>();
            if (tw2 != null)
            {
                tw2.from = 0;
            }
        }
    }
    public void startCounter()
    {
        // Game IDs 1, 3 and 4 get 15 seconds; every other ID, listed or not, gets the 20 s
        // default.
        switch (BaseGameController.appConfig.gameID)
        {
            case 2:
            case 7:
            case 8:
            case 12:
            case 13:
                TimeCounter = DEFAULT_COUNTDOWN_TIME;
                break;

            case 1:
                TimeCounter = 15;
                break;

            case 3:
            case 4:
                TimeCounter = 15;
                break;
            default:
                TimeCounter = DEFAULT_COUNTDOWN_TIME;
                break;
        }

        circularSilder.fillAmount = 1;
        CountingDown(true, TimeCounter);
    }

    public void PhomBocBaiCounter()
    {
        circularSilder.fillAmount = 1;
        // Uses a fixed 15 s and ignores the game ID.
        CountingDown(true, 15);
    }

    /// <summary>
    /// Each tick subtracts _timeTick and rescales against 20 s, e.g. from 15 the first tick gives
    /// 14.9 / 20 = 0.745.
    /// </summary>
    IEnumerator BeginCouter()
    {
        while (TimeCounter > 0)
        {
            yield return new WaitForSeconds(_timeTick);
            TimeCounter -= _timeTick;
            circularSilder.fillAmount = (TimeCounter / DEFAULT_COUNTDOWN_TIME);
        }
    }

    public void StopCounter()
    {
        TweenFillAmount _tw = GetComponent<TweenFillAmount>();
        if (_tw != null)
        {
            _tw.from = 0;
        }

        circularSilder.fillAmount = 0;
        TimeCounter = 0;
    }
}
