/*
 * Counts down whole seconds in a Text and calls myMultiDelegate once the count reaches zero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CounterLabel : MonoBehaviour
{
    public delegate void MultiDelegate();

    public CounterLabel.MultiDelegate myMultiDelegate;

    private int _counterTime;
    [SerializeField]
    public Text CounterTime;

    private bool isCounting = false;

    public void CounterToGameStart(int time)
    {
        _counterTime = time;
        CounterTime.text = _counterTime.ToString();

        // A repeat call while counting only resets the number; the running coroutine continues
        // from the new value.
        if (isCounting)
        {
            return;
        }

        StartCoroutine(counterTime());
    }


    IEnumerator counterTime()
    {
        isCounting = true;

        while (_counterTime > 0)
        {
            yield return new WaitForSeconds(1);
            --_counterTime;
            if (_counterTime >= 0)
                CounterTime.text = _counterTime.ToString();
        }


        // Also runs immediately, with no wait, when started at 0 or below.
        if (myMultiDelegate != null)
        {
            myMultiDelegate();
        }

        isCounting = false;

    }

    /// <summary>
    /// Clearing the flag lets the next CounterToGameStart start a fresh coroutine.
    /// </summary>
    void OnDisable()
    {
        isCounting = false;

    }

}
