/*
 * Checks connectivity when the component starts. With no internet, it queues a notification on the
 * main thread whose close button loads LoginScene. Otherwise it starts a ping and records the
 * start time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SocketReceivedThread : MonoBehaviour {
	const string pingAddress = "8.8.8.8"; // Google Public DNS server
	const float waitingTime = 2.0f;
	private Ping ping;
	private float pingStartTime;

	public void Start() {
        // Returning here means no ping is created when there is no internet.
        if(!SYSAZAClientUtil.checkInternetAvail()) {
            InternetIsNotAvailable();
            return;
        }
        ping = new Ping(pingAddress);
        pingStartTime = Time.time;
	}

	public void FixedUpdate() {
	}

    private void InternetIsNotAvailable()
	{
        Debug.Log("No Internet :(");
        string msg = "Không có kết nối internet, vui lòng kiểm tra lại kết nối mạng.";

        // The popup is built inside a dispatcher callback so that its Unity objects are created on
        // the main thread.
        UnityMainThreadDispatcher.Instance().Enqueue(
            () => {
                GameObject notify = (GameObject)GameObject.Instantiate(GameUIInstance.GetNotificationOutGame());
                notify.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().setNotificationText(msg);
                notify.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
                notify.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().btnClose.onClick.AddListener(() =>
                {
                    SceneManager.LoadScene("LoginScene");
                });
            }
        );
	}

	private void InternetAvailable()
	{
		Debug.Log ("Internet is available! ;)");
	}
}
