/*
 * Animates a popup with TweenScale and sets its message text. Showing starts at half size,
 * overshoots to 5% past the game scale, then settles to the game scale. Hiding shrinks it and
 * deactivates it after 0.2 s. CloseAction shrinks it too, deactivates the parent instead, and
 * destroys the parent when isDestroy is set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DialogManager : MonoBehaviour
{
    [SerializeField]
    public Text contentText;

    [SerializeField]
    public Button btnClose;

    [SerializeField]
    public Button btn1;
    [SerializeField]
    public Button btn2;

    public bool isDestroy = false;

    public void showDialog(bool show)
    {
        // Because of this check, showDialog(true) only animates a dialog that is already active
        // and cannot activate one.
        if (!gameObject.activeSelf)
        {
            return;
        }

        if (show)
        {
            gameObject.SetActive(true);
            gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            // With a game scale of 1, X and Y grow to 1.05; OnFinishScaleDialog then waits 0.04 s
            // and eases back to 1.0 over 0.1 s.
            TweenScale twScale = TweenScale.Begin(this.gameObject, 0.2f, new Vector3(1.05f * MPHelper.getGameScale(), 1.05f * MPHelper.getGameScale(), 1.0f));
            twScale.onFinished.Clear();
            EventDelegate.Add(twScale.onFinished, OnFinishScaleDialog);

        }

        else
        {
            TweenScale twScale = TweenScale.Begin(this.gameObject, 0.2f, new Vector3(0.3f, 0.3f, 0.3f));
            twScale.onFinished.Clear();
            // The 0.2 s wait matches the shrink tween, so the object disappears as the tween ends.
            StartCoroutine(DeActiveGameObject());
        }
    }

    IEnumerator finishScale()
    {
        yield return new WaitForSeconds(0.04f);

        TweenScale twScale = TweenScale.Begin(this.gameObject, 0.1f, new Vector3(1.0f * MPHelper.getGameScale(), 1.0f * MPHelper.getGameScale(), 1.0f));
        twScale.onFinished.Clear();
    }

    void OnFinishScaleDialog()
    {
        StartCoroutine(finishScale());
    }


    IEnumerator DeActiveGameObject()
    {
        yield return new WaitForSeconds(0.2f);
        gameObject.SetActive(false);
    }

    public void CloseAction()
    {
        TweenScale twScale = TweenScale.Begin(this.gameObject, 0.2f, new Vector3(0.2f, 0.2f, 0.2f));
        twScale.onFinished.Clear();

        if (gameObject.activeSelf)
        {
            StartCoroutine(DeActiveParentGameObject());

        }

        // The parent is destroyed at 0.5 s, after the 0.2 s deactivation has already run.
        if (isDestroy)
            Destroy(gameObject.transform.parent.gameObject, 0.5f);
    }

    IEnumerator DeActiveParentGameObject()
    {
        yield return new WaitForSeconds(0.2f);
        gameObject.transform.parent.gameObject.SetActive(false);
    }

    public void setNotificationText(string msg)
    {
        contentText.text = msg;
    }
}
