/*
 * Animates a betting chip between two points and picks its sprite from a chip id.
 * moveChipFromPointToPoint records the start point, and CancelBet later moves the chip back to it
 * before destroying it. That makes moving the chip the needed first call.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ChipMoveController : MonoBehaviour {
    [SerializeField]
    public Vector3 startPos, desPos;

    [SerializeField]
    public int uid, chipId;

    [SerializeField]
    public long Money;

    [SerializeField]
    Sprite chip1, chip2, chip3, chip4, chip5, chip6;

    // Use this for initialization
    void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Only the start position is stored here for the later return trip. The position, target and
    /// uid are also kept in public fields.
    /// </summary>
    public void moveChipFromPointToPoint(Vector3 _startPos, Vector3 _desPos, int _uid)
    {
        startPos = _startPos;
        desPos = _desPos;
        uid = _uid;
        
        gameObject.transform.position = _startPos;

        TweenPosition tween = TweenPosition.Begin(gameObject, 0.25f, _desPos);
        tween.onFinished.Clear();
    }

    public void setChipImage(int chipID, long money)
    {
        chipId = chipID;
        Money = money;
        // Ids 1 to 6 map to chip1 through chip6. Any other id leaves the current sprite unchanged
        // but still records the id and money.
        switch (chipID)
        {
            case 1:
                gameObject.GetComponent<Image>().sprite = chip1;
                break;
            case 2:
                gameObject.GetComponent<Image>().sprite = chip2;
                break;
            case 3:
                gameObject.GetComponent<Image>().sprite = chip3;
                break;
            case 4:
                gameObject.GetComponent<Image>().sprite = chip4;
                break;
            case 5:
                gameObject.GetComponent<Image>().sprite = chip5;
                break;
            case 6:
                gameObject.GetComponent<Image>().sprite = chip6;
                break;
            default:
                break;
        }
    }

    public void CancelBet(UserModel Player)
    {
        StartCoroutine(CancelBetMove());
    }

    IEnumerator CancelBetMove()
    {
        // MoveTowards steps at most 50 units every 0.05 s and returns the exact target once it is
        // within that distance, so the equality test ends the loop. A chip 120 units away arrives
        // on the third step.
        while (gameObject.transform.position != startPos)
        {
            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, startPos, 50f);
            yield return new WaitForSeconds(0.05f);
        }
        Destroy(gameObject, 0.1f);

    }
}
