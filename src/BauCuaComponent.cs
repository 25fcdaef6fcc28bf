/*
 * Drives a three-dice shaking view. startAnimation moves Bat into place, sets the Animator's
 * XocDia flag and enables the sound one second later. checkAnimation counts its calls and switches
 * both off at the thirtieth. ShowResultMatchBauCua then sets each die's sprite from ListImgBC and
 * slides Bat aside. countAnim is the state shared by the start call and the counting calls, and
 * startAnimation resets it to zero.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BauCuaComponent : MonoBehaviour {
    [SerializeField]
	public GameObject panel;
    [SerializeField]
    private GameObject Bat;
    [SerializeField]
    private GameObject Dice1;
    [SerializeField]
    private GameObject Dice2;
    [SerializeField]
    private GameObject Dice3;
    [SerializeField]
    private Sprite[] ListImgBC;
    int countAnim;

    [ContextMenu("Xoc Dia")]
    public void startAnimation()
    {
        TweenPosition tween = TweenPosition.Begin(Bat, 0.4f,new Vector3(0,0));
        // Clearing onFinished drops any callbacks registered on the tween, so none of them run
        // when this move ends.
        tween.onFinished.Clear();
        countAnim = 0;
		GetComponent<Animator>().SetBool("XocDia", true);
		StartCoroutine(PlaySoundLacDia(1));
    }
	IEnumerator PlaySoundLacDia(float delay)
	{
		yield return new WaitForSeconds(delay);
		GetComponent<AudioSource>().enabled = true;
	}

    public void Attack()
    {
        GetComponent<Animator>().SetTrigger("Attack");
        GetComponent<Animator>().SetInteger("Status", 1);
    }
    public  void checkAnimation()
    {
        countAnim++;
        // Shaking and sound stop at the 30th call and again on every later call, until the next
        // startAnimation resets the count.
        if (countAnim >= 30)
        {
			GetComponent<Animator>().SetBool("XocDia", false);
            GetComponent<AudioSource>().enabled = false;
        }
    }
    public void scale(float x, float y, float z)
    {
        Vector3 vct = this.transform.localScale;
        vct.x = x;
        vct.y = y;
        vct.z = z;
        this.transform.localScale = vct;
    }

    public void ShowResultMatchBauCua(string[] _Data)
    {
        if (ListImgBC == null)
            return;
        if (_Data.Length == 3)
        {
            for (int i = 0; i < _Data.Length; i++)
            {
                // Each entry is a 1-based face number, so "4" becomes index 3. A non-numeric entry
                // throws from Int16.Parse, and a value below 1 or above ListImgBC.Length throws on
                // the array access.
                int faceIndex = Int16.Parse(_Data[i]) - 1;
                switch (i)
                {
                    case 0:
                        Dice1.GetComponent<Image>().sprite = ListImgBC[faceIndex];
                        break;
                    case 1:
                        Dice2.GetComponent<Image>().sprite = ListImgBC[faceIndex];
                        break;
                    default:
                        Dice3.GetComponent<Image>().sprite = ListImgBC[faceIndex];
                        break;
                }
            }
        }
        // This runs whether or not _Data had three entries, so Bat moves aside even when the dice
        // keep their old sprites.
        TweenPosition tween = TweenPosition.Begin(Bat, 0.5f,new Vector3(-70,0));
        tween.onFinished.Clear();
    }

}
