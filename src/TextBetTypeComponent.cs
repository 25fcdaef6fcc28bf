/*
 * Shows a bet action as an image, taken by name from the sprites under Image/xito, and then pops
 * it from half size to full size.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextBetTypeComponent : MonoBehaviour
{
    public TextBetTypeComponent()
    {
    }

    Sprite getSpriteWithName(string nameSprite)
    {
        // Loads the whole sprite set on every call and returns the first sprite whose name
        // matches, or null when none does.
        Sprite[] sprList = Resources.LoadAll<Sprite>("Image/xito");
        for (int i = 0; i < sprList.Length; i++)
        {
            if (sprList[i].name == nameSprite)
            {
                return sprList[i];
            }
        }
        return null;
    }

    public void UpdateStatusBet(int betType)
    {
        string img = string.Empty;
        // Codes outside -1 to 5 leave the name empty.
        switch (betType)
        {
            case -1:
                img = "icon_text_upbo";
                break;

            case 1:
                img = "icon_text_theo";
                break;

            case 2:
                img = "icon_text_to";
                break;

            case 0:
                img = "icon_text_xembai";
                break;

            case 3:
                img = "icon_text_tohet";
                break;
            case 4:
                img = "icon_text_bao";
                break;
            case 5:
                img = "icon_text_fold";
                break;
        }

        Debug.Log("update Status bet" + betType);


        GetComponent<Image>().sprite = getSpriteWithName(img);
        //scale to nomal
        this.gameObject.transform.localScale = new Vector3(0.5f, 0.5f,0.5f);
        // Grows the label from 0.5 to 1 over 0.2 s.
        TweenScale _twScale = TweenScale.Begin(this.gameObject, 0.2f, new Vector3(1f,1f,1f));
        _twScale.onFinished.Clear();



    }
}
