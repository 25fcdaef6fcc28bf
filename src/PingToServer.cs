/*
 * Monitors the connection while the object lives. Start launches two coroutines. PingUpdate loops
 * forever: while the internet is unavailable it shows a one-time notification, otherwise it pings
 * the server and stores the round-trip time in _ping. ShowNotifiSlowNetWork reads that stored
 * value once, ten seconds in.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PingToServer : MonoBehaviour
{
    GameObject NotificationMsg;
    int _ping;
    private void Start()
    {
        StartCoroutine(PingUpdate());
        StartCoroutine(ShowNotifiSlowNetWork());

    }

    IEnumerator PingUpdate()
    {
        while (true)
        {
            if (!SYSAZAClientUtil.checkInternetAvail())
            {
                showNotificationInternet();
                yield return new WaitForSeconds(2);
            }
            else
            {
				Ping ping = new Ping(AppConfig.SERVER_IP);
                float pingStartTime = Time.time;
                // Each round waits at least 1 second, then polls every frame until the ping
                // completes or 2 seconds have passed without an answer.
                yield return new WaitForSeconds(1);
                while (!ping.isDone && Time.time - pingStartTime < 2)
                {
                    yield return null;
                }
                _ping = ping.time;
                
            }
        }
    }

    IEnumerator ShowNotifiSlowNetWork()
    {
        yield return new WaitForSeconds(10);
        // This check runs only once, so a ping that turns slow later does not show the popup. The
        // popup destroys itself after 3 seconds.
        if (_ping > 100)
        {
            var _slowNetWork = Resources.Load("UI/NotifiSlowNetWork") as GameObject;
            var slowNetwork = Instantiate(_slowNetWork);
            slowNetwork.GetComponent<DialogManager>().contentText.text = "Kết nối mạng chậm("+ _ping + "ms), vui lòng kiểm tra lại kết nối của bạn";
            Destroy(slowNetwork, 3);
        }
     }

    IEnumerator CheckInternet()
    {
        while (true)
        {
            if (!SYSAZAClientUtil.checkInternetAvail())
            {
                showNotificationInternet();
                yield return new WaitForSeconds(4);
            }

            yield return new WaitForSeconds(2);
        }
    }

    private void showNotificationInternet()
    {
        // The notification is created at most once while it exists. DontDestroyOnLoad keeps it
        // alive through the switch to LoginScene, so later calls find it and do nothing.
        if (NotificationMsg == null)
        {
            var _notification = Resources.Load("UI/notification") as GameObject;
            NotificationMsg = Instantiate(_notification);
            NotificationMsg.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().setNotificationText("Không có kết nối internet, vui lòng kiểm tra lại kết nối mạng.");
            NotificationMsg.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
            DontDestroyOnLoad(NotificationMsg);
            // Sends the player back to the login scene unless they are already there.
            if (SceneManager.GetActiveScene().name != "LoginScene")
            {
                BaseGameController.topController.goToScecen("LoginScene");
            }
        }
    }
}
