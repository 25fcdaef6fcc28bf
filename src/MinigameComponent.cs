/*
 * Drives the minigame launcher panel and the Tai Xiu countdown shown on it. Start hides the timer,
 * requests Tai Xiu details and subscribes to the timer's finish event. SetCounterTime and
 * PasterDataTimeTaiXiu store a status and time, then queue the timer update on Unity's main
 * thread. When the countdown ends, finishCounterTime queues a coroutine that waits two seconds and
 * requests details again, so the cycle repeats while the object is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class MinigameComponent : MonoBehaviour
{
    [SerializeField]
    Button BtnGameTaiXiu;

    [SerializeField]
    Button BtnGameMiniPoker;

    [SerializeField]
    Button BtnGameBanCa;

    [SerializeField]
    Button BtnGameCaoThap;

    [SerializeField]
    Button BtnVongQuay;

    [SerializeField]
    GameObject TimeTaiXiu;

    [SerializeField]
    TaiXiuMatchDetail _txMatchDetail = null;

    /// <summary>
    /// Returns the active flag of the first config entry with this id, or false when no entry
    /// matches.
    /// </summary>
    bool checkMiniGame(int gameId)
    {
        List<MiniGameObject> _list = BaseGameController.appConfig.gameConFig.listMiniGame;
        for (int i = 0; i < _list.Count; i++)
        {
            if (gameId == _list[i].IdGame)
            {
                return _list[i].active;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first config entry with this id, or null.
    /// </summary>
    MiniGameObject GetMiniGameSelect(int gameId)
    {
        List<MiniGameObject> _list = BaseGameController.appConfig.gameConFig.listMiniGame;
        for (int i = 0; i < _list.Count; i++)
        {
            if (gameId == _list[i].IdGame)
            {
                return _list[i];
            }
        }
        return null;
    }

    // Use this for initialization
    void Start()
    {
        TimeTaiXiu.SetActive(false);
       
        UDPConnection.getInstance().sendRequest(RequestDataModel.TaiXiuGetDetail());

        TimeTaiXiu.GetComponent<CounterLabel>().myMultiDelegate += new CounterLabel.MultiDelegate(finishCounterTime);
    }

    IEnumerator getTaixiuMatchDetail()
    {
        yield return new WaitForSeconds(2);
        UDPConnection.getInstance().sendRequest(RequestDataModel.TaiXiuGetDetail());
    }

    void finishCounterTime()
    {
        MPHelper.DebugLog("finishCounterTime");
        // The refresh runs on the dispatcher, so a hidden parent panel does not stop it; it is
        // skipped only while this object itself is hidden.
        if (gameObject.activeSelf)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(getTaixiuMatchDetail());
        }
        
    }

    public void MiniGameAction(int action)
    {
        // Only action 1 is handled: it calls the top controller's TaiXiuAction when one is set.
        // Any other value does nothing.
        switch (action)
        {
            case 1:
                if(BaseGameController.topController !=null)
                {
                    BaseGameController.topController.TaiXiuAction();
                }
                break;
        }
    }

    /// <summary>
    /// A disabled Button fires no click, so releasing a drag over it does not count as a tap.
    /// EndDragButtonMiniGame turns it back on.
    /// </summary>
    public void OnDragButtonMiniGame(Button _btn)
    {
        _btn.enabled = false;
    }

    public void EndDragButtonMiniGame(Button _btn)
    {
        _btn.enabled = true;
    }

    /// <summary>
    /// Stores the values on the shared _txMatchDetail and queues the UI work to the main thread.
    /// The queued action reads _txMatchDetail when it runs, so a later call made before then
    /// changes what it shows. Status 1 colors the timer yellow, 2 green and any other value red.
    /// </summary>
    public void SetCounterTime(int _time, int matchStatus)
    {
        if(_txMatchDetail == null)
        {
            _txMatchDetail = new TaiXiuMatchDetail();
        }
        _txMatchDetail.timeRemain = _time;
        _txMatchDetail.matchStatus = matchStatus;

        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            TimeTaiXiu.SetActive(true);

            if (_txMatchDetail.matchStatus == 1)
            {
                TimeTaiXiu.GetComponent<CounterLabel>().CounterTime.color = Color.yellow;
            }
            else if (_txMatchDetail.matchStatus == 2)
            {
                TimeTaiXiu.GetComponent<CounterLabel>().CounterTime.color = Color.green;
            }
            else
            {
                TimeTaiXiu.GetComponent<CounterLabel>().CounterTime.color = Color.red;
            }

            if (TimeTaiXiu != null)
            {
                TimeTaiXiu.GetComponent<CounterLabel>().CounterToGameStart(_txMatchDetail.timeRemain);
            }
        });
    }

    /// <summary>
    /// Same as SetCounterTime but reads the time from "b" and the status from "a". The timer is
    /// shown and colored either way. The countdown starts only if this object is active when the
    /// queued action runs.
    /// </summary>
    public void PasterDataTimeTaiXiu(System.Collections.IDictionary respone){
        if(_txMatchDetail ==null)
        {
            _txMatchDetail = new TaiXiuMatchDetail();
        }
        _txMatchDetail.timeRemain = short.Parse(respone["b"].ToString());
        _txMatchDetail.matchStatus = short.Parse(respone["a"].ToString());

        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            TimeTaiXiu.SetActive(true);

            if (_txMatchDetail.matchStatus == 1)
            {
                TimeTaiXiu.GetComponent<CounterLabel>().CounterTime.color = Color.yellow;
            }
            else if (_txMatchDetail.matchStatus == 2)
            {
                TimeTaiXiu.GetComponent<CounterLabel>().CounterTime.color = Color.green;
            }
            else
            {
                TimeTaiXiu.GetComponent<CounterLabel>().CounterTime.color = Color.red;
            }

            if (TimeTaiXiu != null && gameObject.activeSelf)
            {
                TimeTaiXiu.GetComponent<CounterLabel>().CounterToGameStart(_txMatchDetail.timeRemain);
            }
        });
    }

}
