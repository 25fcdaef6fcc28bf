/*
 * Runs an endless horizontal carousel of buttons that snaps to whichever button is nearest the
 * center marker. Each Update wraps buttons that drift too far from center to the other end of the
 * strip and finds the closest one. When no drag is in progress, it moves the panel one step toward
 * that button. updateMsg writes the same text onto every button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ScrollRectSnap_Auto : MonoBehaviour
{

    public RectTransform panel; //To hold the ScrollPanel
    public Button[] bttn;
    public RectTransform center; //Center to compare the distance for each button

    [SerializeField]
    public ScrollRect scrollRect;
    [SerializeField]
    public Button ThongBao;

    public float[] distance; //All buttons' distance to the center.
    public float[] distReposition; //All buttons' distance to the center.
    private int bttnDistance; //Will hold the distance between the buttons.
    private int minButtonNum; //To hold the number of the button, that is closest to the center.
    private int bttnLength; //Number of buttons.
    private float maxDistance;


    private bool dragging = false; //Will be true, while we drag the panel
    /// <summary>
    /// Gates Update. It is cleared while a LerpToBttn step is pending and set again once the step
    /// has waited.
    /// </summary>
    private bool isDragging = true;

    void Start()
    {
        bttnLength = bttn.Length;
        distance = new float[bttnLength];
        distReposition = new float[bttnLength];
        scrollRect.enabled = true;
        // The spacing comes from the first two buttons, truncated to an integer. At least two
        // buttons are needed, and the wrap below assumes they are evenly spaced.
        bttnDistance = (int)Mathf.Abs(bttn[1].GetComponent<RectTransform>().anchoredPosition.x - bttn[0].GetComponent<RectTransform>().anchoredPosition.x);

        maxDistance = bttn[bttnLength - 1].GetComponent<RectTransform>().anchoredPosition.x - bttn[0].GetComponent<RectTransform>().anchoredPosition.x;

        
        Debug.Log("MAX :"+maxDistance);
    }


    void Update()
    {
        if (!isDragging) return;
        for (int i = 0; i < bttn.Length; i++)
        {

            distReposition[i] = center.GetComponent<RectTransform>().position.x - bttn[i].GetComponent<RectTransform>().position.x;
            distance[i] = Mathf.Abs(distReposition[i]);
            // A button more than maxDistance left of center jumps right by the whole strip length.
            // For example, 5 buttons 200 apart move by 1000; the block below mirrors this for the
            // right side.
            if (distReposition[i] > maxDistance)
            {

                float curX = bttn[i].GetComponent<RectTransform>().anchoredPosition.x;
                float curY = bttn[i].GetComponent<RectTransform>().anchoredPosition.y;

                Vector2 newAnchoredPos = new Vector2(curX + (bttnLength * bttnDistance), curY);
                bttn[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;
            }

            if (distReposition[i] < -maxDistance)
            {

                float curX = bttn[i].GetComponent<RectTransform>().anchoredPosition.x;
                float curY = bttn[i].GetComponent<RectTransform>().anchoredPosition.y;

                Vector2 newAnchoredPos = new Vector2(curX - (bttnLength * bttnDistance), curY);
                bttn[i].GetComponent<RectTransform>().anchoredPosition = newAnchoredPos;
            }
        }

        float minDistance = Mathf.Min(distance); // Get the min distance

        // There is no break, so on a tie the highest index wins.
        for (int a = 0; a < bttn.Length; a++)
        {
            if (minDistance == distance[a])
            {
                minButtonNum = a;
            }

        }

        // Each snap step starts one coroutine and pauses Update until it finishes. The panel moves
        // a Time.deltaTime fraction of the remaining gap per step, e.g. about 2% at 0.02 s, and
        // approaches the button gradually.
        if (!dragging)
        {
            isDragging = false;
            // The panel target is the negated anchored x of the button, which brings that button
            // to the panel's origin.
            StartCoroutine(LerpToBttn(-bttn[minButtonNum].GetComponent<RectTransform>().anchoredPosition.x));
        }
    }

    IEnumerator LerpToBttn(float position)
    {
        float newX = Mathf.Lerp(panel.anchoredPosition.x, position, Time.deltaTime * 1f);
        Vector2 newPosition = new Vector2(newX, panel.anchoredPosition.y);
        panel.anchoredPosition = newPosition;
        yield return new WaitForSeconds(Time.deltaTime);
        isDragging = true;
    }

    public void updateMsg(string msg)
    {
        // The text change is queued through UnityMainThreadDispatcher so it runs on the main
        // thread. An empty msg leaves the texts unchanged.
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            if (msg.Length > 0)
            {
                foreach (Button temp in bttn)
                {
                    temp.GetComponentInChildren<Text>().text = msg;
                }
            }
        });
    }
    public void StartDrag() //Event Trigger Down
    {
        dragging = true;
    }
    public void EndDrag() //Event Trigger Up
    {
        dragging = false;
    }
}
