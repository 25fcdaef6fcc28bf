/*
 * Counts timeRemaining down from AppConfig.PING_INTER_VAL each frame. When it reaches zero, it
 * sends dataSend to the server and restarts the countdown.
 */
using UnityEngine;


public class SysazaTimer : MonoBehaviour
{
    [SerializeField]
    public float timeRemaining = AppConfig.PING_INTER_VAL;
    [SerializeField]
	public bool isRepeat = true;
    [SerializeField]
	public JSONObject dataSend = RequestDataModel.PingToServer();

    void Start()
    {
        timeRemaining = AppConfig.PING_INTER_VAL;
    }

    void Update()
    {
        timeRemaining -= Time.deltaTime;
        if (timeRemaining <= 0)
        {
            DoSendData();
        }
    }

	void DoSendData () {
        // When dataSend is null the countdown is not reset, so this method runs again every frame.
        if(dataSend == null) return;
        timeRemaining = AppConfig.PING_INTER_VAL;
        UDPConnection.getInstance ().sendRequest (dataSend);
	}
}
