/*
 * Handles clicks on world-space buttons in a single OnMouseDown, choosing the action by the game
 * object's name. The sound toggle flips a stored preference and swaps its sprite, and the close
 * button destroys its parent. The two spin buttons pulse their scale, then one starts the spin and
 * the other loads the spin scene. OnFinishClickButton ends the pulse by scaling back to 1.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class ButtonController : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnMouseDown()
    {
        
        // Skips the click when the pointer is over a UI element, so UI lying on top does not also
        // fire these buttons.
        if (EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }

        //sound button //
        if (this.gameObject.name == "sound_button")
        {
            Sprite img = null;
            // The preference defaults to 1, so the first click turns sound off.
            if (PlayerPrefs.GetInt("sound", 1) == 0)
            {
                PlayerPrefs.SetInt("sound", 1);
                img = Resources.Load("Image/on_sound", typeof(Sprite)) as Sprite;
            }
            else
            {
                PlayerPrefs.SetInt("sound", 0);
                img = Resources.Load("Image/off_sound", typeof(Sprite)) as Sprite;
            }
            GetComponent<SpriteRenderer>().sprite = img;
        }
        //close button //
        else if (gameObject.name == "close_button")
        {
            GameObject _poppup = transform.parent.gameObject;
            if (_poppup != null)
            {
                Destroy(_poppup);
            }
        }

        else if (gameObject.name == "btnspin")
        {//spin
            TweenScale _twScale = TweenScale.Begin(this.gameObject, 0.15f, new Vector3(1.2f, 1.2f, 1f));
            // Clearing before adding stops repeated clicks from stacking several finish callbacks.
            _twScale.onFinished.Clear();
            EventDelegate.Add(_twScale.onFinished, OnFinishClickButton);
            
            GameObject bg = GameObject.FindGameObjectWithTag("BG");
            // The scene needs an object tagged BG that carries LuckySpinController.
            LuckySpinController spin = bg.GetComponent<LuckySpinController>();
            spin.startSpin();
        }
        else if (gameObject.name == "vongquay")
        {//spin
            TweenScale _twScale = TweenScale.Begin(this.gameObject, 0.15f, new Vector3(1.2f, 1.2f, 1f));
            _twScale.onFinished.Clear();
            EventDelegate.Add(_twScale.onFinished, OnFinishClickButton);
            SceneManager.LoadScene("LuckySpinScene");
        }
        
    }
    public void OnFinishClickButton()
    {
        TweenScale _twScale = TweenScale.Begin(this.gameObject, 0.15f, new Vector3(1f, 1f, 1f));
        _twScale.onFinished.Clear();
    }
}
