/*
 * On Start, waits 0.4 s and tweens the notification's Y scale from 0 to 1. Two seconds after that
 * tween finishes, it collapses the Y scale back to 0 and destroys the object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NotificationController : MonoBehaviour {

    [SerializeField]
    private Text contentText;
    // Use this for initialization
    void Start () {
        StartCoroutine(showNotification());
    }

    IEnumerator showNotification()
    {
        // Z stays at -2 throughout; only Y is animated.
        gameObject.transform.localScale = new Vector3(1, 0, -2);
        yield return new WaitForSeconds(0.4f);
        TweenScale twscale = TweenScale.Begin(gameObject, 0.2f, new Vector3(1, 1, -2));
        twscale.onFinished.Clear();
        EventDelegate.Add(twscale.onFinished,hideNotification);
    }

    void hideNotification()
    {
        StartCoroutine(autoHideNotification());
    }

    IEnumerator autoHideNotification()
    {
        yield return new WaitForSeconds(2);
        TweenScale twscale = TweenScale.Begin(gameObject, 0.4f, new Vector3(gameObject.transform.localScale.x, 0, -2));
        twscale.onFinished.Clear();
        // The 1 s delay leaves time for the 0.4 s collapse tween to finish.
        Destroy(gameObject,1f);
    }

    public void ChangeContent(string newContent)
    {
        contentText.text = newContent;
    }

}
