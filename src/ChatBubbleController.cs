/*
 * Shows a chat message with a quarter-turn flip-in animation, then destroys the bubble three
 * seconds after the animation ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatBubbleController : MonoBehaviour {
    [SerializeField]
    Text ChatText;

    public void ShowChatMsg(string msg)
    {
        ChatText.text = msg;
        
        // Starting at 90 degrees around Y makes the bubble appear to flip open as it tweens back
        // to zero.
        gameObject.transform.localRotation= Quaternion.Euler(new Vector3(0,90,0));
        TweenRotation tween = TweenRotation.Begin(gameObject, 0.25f, Quaternion.Euler(new Vector3(0,0,0)));
        tween.onFinished.Clear();
        EventDelegate.Add(tween.onFinished, rotateFinish);
    }

    void rotateFinish()
    {
        Destroy(gameObject, 3f);
    }
}
