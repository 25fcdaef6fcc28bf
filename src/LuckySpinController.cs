/*
 * Runs the lucky spin screen: it asks the server for the number of spins left, spins the wheel to
 * a random segment, and when the wheel stops requests the coin reward for that segment. lockAction
 * blocks new spins and Back until FinishWheel runs or a reply with code 0 arrives. MiniGame is
 * hidden while this screen is open and shown again on Back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LuckySpinController : BaseGameController
{
    [SerializeField]
    public TextMesh txtNumbSpin;
    [SerializeField]
    public GameObject price1;
    [SerializeField]
    public GameObject price2;
    [SerializeField]
    public GameObject price3;
    [SerializeField]
    public GameObject price4;
    [SerializeField]
    public GameObject Spin;
    /// <summary>
    /// Blocks startSpin and BackAction while a spin runs; FinishWheel or a code 0 reply clears it.
    /// </summary>
    private bool lockAction;

    /// <summary>
    /// Spins left; this stays 0 until a GET_SPIN_COUNT reply sets it.
    /// </summary>
    private Int32 spinRemain;
    /// <summary>
    /// Index of the chosen wheel segment, picked in startSpin and turned into a coin amount in
    /// FinishWheel.
    /// </summary>
    private Int32 spinWheel;

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        // Shows 0 at first; the real count arrives with the GET_SPIN_COUNT reply to the request
        // below.
        txtNumbSpin.text = spinRemain.ToString();
        showProgressLoading("Đang tải dữ liệu...");
        UDPConnection.getInstance().sendRequest(RequestDataModel.GetNumberSpin());
        if (MiniGame != null)
        {
            MiniGame.SetActive(false);
        }
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    #region Event Unity

    /// <summary>
    /// Called when the wheel stops. Index 1 maps to 5000, 2 to 10000 and so on, and any index not
    /// listed keeps 1000. The lock is released before the reward request goes out.
    /// </summary>
    public void FinishWheel()
    {
        lockAction = false;
        Double SpinFinish = 1000;
        if (spinWheel == 0)
        {
            SpinFinish = 1000;
        }
        else if (spinWheel == 1)
        {
            SpinFinish = 5000;
        }
        else if (spinWheel == 2)
        {
            SpinFinish = 10000;
        }
        else if (spinWheel == 3)
        {
            SpinFinish = 20000;
        }
        else if (spinWheel == 4)
        {
            SpinFinish = 50000;
        }
        else if (spinWheel == 5)
        {
            SpinFinish = 100000;
        }
        showProgressLoading("Đang tải dữ liệu...");
        UDPConnection.getInstance().sendRequest(RequestDataModel.GetFreeCoinSpin(SpinFinish));
    }

    public void startSpin()
    {
        if (!lockAction)
        {
            if (spinRemain <= 0)
            {
                showNotificationmsg("Bạn đã hết lượt quay.");
                return;
            }

            // The int overload of Random.Range excludes the upper bound, so spinWheel is 0, 1 or 2
            // and startWheel receives 0, 60 or 120.
            spinWheel = UnityEngine.Random.Range(0, 3);
            Spin.GetComponent<LuckySpinWheel>().startWheel(60 * spinWheel);
            // The count drops locally right away; the server value replaces it only on the next
            // GET_SPIN_COUNT reply.
            spinRemain--;
            txtNumbSpin.text = spinRemain.ToString();

            lockAction = true;
        }
    }
    #endregion

    #region xu ly socket
    public override void pasterDataResponse(IDictionary response)
    {
        base.pasterDataResponse(response);
        if (response["code"] == null)
        {
            return;
        }

        string mid = response["mid"].ToString();
        Int32 code = Convert.ToInt32(response["code"].ToString());

        // A code of 0 unlocks the wheel, so another spin or Back is possible.
        if (code == 0)
        {
            lockAction = false;
            return;
        }

        switch (Int32.Parse(mid))
        {
            case MessageID.FREE_COIN:
                break;
            
            case MessageID.GET_SPIN_COUNT:
                UnityMainThreadDispatcher.Instance().Enqueue(() =>
                {
                    // round is parsed as an Int16, so a value outside that range throws.
                    spinRemain = (Int16.Parse(response["round"].ToString()));
                    txtNumbSpin.text = spinRemain.ToString();
                });
                break;

            default:
                break;
        }

    }
    #endregion

    /// <summary>
    /// Back is ignored during a spin. Otherwise MiniGame, which Start hid, is shown again.
    /// </summary>
    public override void BackAction()
    {
        if (lockAction)
        {
            return;
        }
        base.BackAction();
        if (MiniGame != null)
        {
            MiniGame.SetActive(true);
        }
    }
}
