/*
 * Drives the login scene: it resets player and connection state, fills in saved credentials, and
 * on the first start of the app replays the last login channel. Account login, registration, quick
 * play and Facebook login each set the flags IsRegisterAction, IsQuickPlayAction and isFbLogin,
 * then send a request through the UDPConnection singleton. When a successful LOGIN reply arrives,
 * pasterDataResponse reads those flags to decide what to save in appConfig. Registration, and
 * quick play on the first run, pass through a captcha popup whose expected code comes from a
 * GET_CAPCHA reply. The remaining methods slide panels in and out with 0.4 second position tweens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.Events;

public class LoginController : BaseGameController
{
    [SerializeField]
    private GameObject MainView;
    [SerializeField]
    private GameObject LoginView;
    [SerializeField]
    private GameObject RegisterView;

    [SerializeField]
    private InputField TxtUserName;
    [SerializeField]
    private InputField TxtPass;

    [SerializeField]
    private InputField TxtRegUserName;
    [SerializeField]
    private InputField TxtRegPass;
    [SerializeField]
    private InputField TxtRegRePass;

    [SerializeField]
    private Text LblVersion;

    [SerializeField]
    private GameObject PopupCapCha;

    [SerializeField]
    private Text LblHotLine;

    public GameObject Group;
    public GameObject HuongDan;

    /// <summary>
    /// Facebook user id, taken from the current access token in AuthCallback and sent with the
    /// player's name by GetUserNameFbCallBack.
    /// </summary>
    private string fbID = string.Empty;
    /// <summary>
    /// Set true only on the registration path of CapChaAction and cleared by LoginAction and
    /// AutoLogin. When a LOGIN reply is handled, it takes priority over the other two flags.
    /// </summary>
    private bool IsRegisterAction;
    /// <summary>
    /// Set by QuickPlayAction and read by CapChaAction, which uses it to choose between quick play
    /// and registration once the captcha is accepted.
    /// </summary>
    private bool IsQuickPlayAction;
    /// <summary>
    /// Set true once Facebook auth succeeds; the other login paths set it false.
    /// </summary>
    private bool isFbLogin;
    // Use this for initialization
    protected override void Start()
    {
        // A fresh UserModel is created only when none exists, so the Uid reset below never reaches
        // a null player.
        if (myPlayer == null)
        {
            myPlayer = new UserModel();
        }

        if (MusicBg != null)
        {
            Destroy(MusicBg);
        }

        // Uid -1 is set before base.Start runs and marks that no player is logged in; Update
        // repeats this every frame.
        myPlayer.Uid = -1;
        base.Start();
        LblVersion.text = Application.version + "@" + appConfig.PartnerID;
        LblHotLine.text = appConfig.gameConFig.HotLine;
        // Saved credentials are filled in only when a user name was stored. Quick play and
        // Facebook logins store an empty name, so the fields stay blank after those.
        if (appConfig.SaveUserName.Length > 0)
        {
            TxtUserName.text = appConfig.SaveUserName;
            TxtPass.text = appConfig.SavePass;
        }

        if (popupLoading != null)
        {
            hideProgressLoading();
        }

        // A connection that is not Ready is disconnected here, before any login request from this
        // scene is sent.
        if (!UDPConnection.getInstance().Ready)
        {
            UDPConnection.getInstance().disconnectServer();
        }

        if (ListShop.Count > 0)
        {
            ListShop.Clear();
        }

        // AppStart turns true on the first Start, so the stored channel is replayed only once
        // while appConfig keeps that value; later visits to this scene need a manual login.
        // Channel 1 is account login, 2 is quick play and 3 is Facebook, matching the values
        // written in pasterDataResponse.
        if (!appConfig.AppStart)
        {
            appConfig.AppStart = true;
            if (appConfig.LastChanelLogin == 1)
            {
                //dang nhap tk thuong
                StartCoroutine(AutoLogin());
            }
            else if (appConfig.LastChanelLogin == 3)
            {
                //dang nhap voi facebook
                LoginWithFbAction();
            }
            else if (appConfig.LastChanelLogin == 2)
            {
                //dang nhap nhanh
                QuickPlayAction();
            }

        }

        if (PopupTaiXiu != null)
        {
            Destroy(PopupTaiXiu);
            PopupTaiXiu = null;
        }

        if (MiniGame != null)
        {
            Destroy(MiniGame);
            MiniGame = null;
        }

        // The hotline label is visible only when the config's CashOut flag is set.
        if (appConfig.gameConFig != null)
        {
            LblHotLine.gameObject.SetActive(appConfig.gameConFig.CashOut);
        }
    }

    // Update is called once per frame
    protected override void Update()
    {
        // Every frame, MiniGame is destroyed again, the player's Uid is held at -1 and ListShop is
        // emptied, so none of them carries state into this scene.
        base.Update();
        if (MiniGame != null)
        {
            Destroy(MiniGame);
            MiniGame = null;
        }

        if (myPlayer != null)
        {
            myPlayer.Uid = -1;
        }

        ListShop.Clear();
    }

    void Awake()
    {
        // Awake runs before Start, so the connection is marked logged out before any auto-login
        // request goes out.
        UDPConnection.getInstance().setLogged(false);
    }

    /// <summary>
    /// Passed to FB.Init as its hide callback. A timeScale of 0 freezes time-based updates while
    /// the game is hidden, and 1 restores them.
    /// </summary>
    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Waits one second, then initializes the Facebook SDK, or only logs an app activation if the
    /// SDK is already initialized.
    /// </summary>
    IEnumerator FbInit()
    {
        yield return new WaitForSeconds(1);
        if (!Facebook.Unity.FB.IsInitialized)
        {
            Facebook.Unity.FB.Init(this.InitCallback, this.OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            Facebook.Unity.FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        if (Facebook.Unity.FB.IsInitialized)
        {
            // Signal an app activation App Event
            Facebook.Unity.FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// Logs in with the saved name and password that Start put in the fields. The one second delay
    /// lets the loading popup show before the request is sent. IsQuickPlayAction is left unchanged
    /// here.
    /// </summary>
    IEnumerator AutoLogin()
    {
        showProgressLoading("Đăng nhập...");
        IsRegisterAction = false;
        yield return new WaitForSeconds(1);
        UDPConnection.getInstance().sendRequest(RequestDataModel.loginData(TxtUserName.text, TxtPass.text));
        isFbLogin = false;
    }

    public void LoginAction()
    {
        IsRegisterAction = false;
        IsQuickPlayAction = false;
        // An empty field gets focus and nothing is sent. The password is checked only once the
        // user name is present.
        if (TxtUserName.text.Length == 0)
        {
            TxtUserName.Select();
            return;
        }

        if (TxtPass.text.Length == 0)
        {
            TxtPass.Select();
            return;
        }

        // pasterDataResponse handles the reply. Because all three flags are false here, a
        // successful LOGIN saves these field values as channel 1.
        UDPConnection.getInstance().sendRequest(RequestDataModel.loginData(TxtUserName.text, TxtPass.text));
        showProgressLoading("Đăng nhập...");
        isFbLogin = false;
    }

    /// <summary>
    /// Slides LoginView out to x=-1400 and RegisterView in to x=0 over 0.4 seconds.
    /// </summary>
    public void RegisterViewAction()
    {
        Vector3 posLoginHide = LoginView.transform.localPosition;
        Vector3 posRegisterShow = RegisterView.transform.localPosition;

        posLoginHide = new Vector3(- (Screen.width * 1.5f), posLoginHide.y, posLoginHide.z);
        posRegisterShow = new Vector3(0, posRegisterShow.y, posRegisterShow.z);

        TweenPosition ani1 = TweenPosition.Begin(LoginView, 0.4f, new Vector3(-1400, 0, 0));
        // Clearing onFinished right after Begin leaves nothing chained to the end of the slide.
        ani1.onFinished.Clear();
        TweenPosition ani2 = TweenPosition.Begin(RegisterView, 0.4f, Vector3.zero);
        ani2.onFinished.Clear();
    }

    public void RegisterAccountAction()
    {
        // Fields are checked in order: user name, password, then repeat, and the first empty one
        // gets focus. The repeat must match the password exactly before the captcha is shown.
        if (TxtRegUserName.text.Length == 0)
        {
            TxtRegUserName.Select();
            return;
        }

        if (TxtRegPass.text.Length == 0)
        {
            TxtRegPass.Select();
            return;
        }

        if (TxtRegRePass.text.Length == 0)
        {
            TxtRegRePass.Select();
            return;
        }

        if (TxtRegRePass.text != TxtRegPass.text)
        {
            showNotificationmsg("Mật khẩu nhập lại không đúng.");
            TxtRegRePass.Select();
            return;
        }

        // Clearing the quick play flag makes CapChaAction take the registration branch once the
        // captcha is accepted.
        IsQuickPlayAction = false;
        isFbLogin = false;

        PopupCapCha.SetActive(true);
        PopupCapCha.GetComponent<CanvasManager>().Dialog.GetComponent<Animator>().Play("PopupCapchaShow");
        PopupCapCha.GetComponent<CapChaController>().ReloadCapChaAction();
    }

    public void CapChaAction()
    {
        // The typed text must equal appConfig.CapCha, which is set from the GET_CAPCHA reply,
        // character for character. A mismatch shows a notice and leaves the popup open.
        string capChaTemp = PopupCapCha.GetComponent<CapChaController>().TxtCapCha.text;
        if (!capChaTemp.Equals(appConfig.CapCha))
        {
            showNotificationmsg("Mã nhập không đúng.");
            return;
        }

        // On the quick play path the popup is not hidden here, and the saved user name is cleared
        // before the reply arrives.
        if (IsQuickPlayAction)
        {
            showProgressLoading("Đăng nhập...");
            UDPConnection.getInstance().sendRequest(RequestDataModel.QuickPlayLogin("QuickPlay", "QuickPlay", true));
            appConfig.SaveUserName = string.Empty;
            return;
        }

        //xu ly sau khi nhap ma capcha
        showProgressLoading("Đăng Ký...");
        PopupCapCha.GetComponent<CanvasManager>().Dialog.GetComponent<Animator>().Play("PopupCapchaHide");
        // Set before sending, so that when pasterDataResponse handles the LOGIN reply it saves the
        // registration name and password.
        IsRegisterAction = true;
        UDPConnection.getInstance().sendRequest(RequestDataModel.RegisterAccount(TxtRegUserName.text, TxtRegPass.text));
        StartCoroutine(hideCapchaPopup());
    }

    /// <summary>
    /// Deactivates the popup 0.5 seconds later, so the hide animation started in CapChaAction can
    /// play first.
    /// </summary>
    IEnumerator hideCapchaPopup()
    {
        yield return new WaitForSeconds(0.5f);
        PopupCapCha.SetActive(false);
    }

    /// <summary>
    /// Slides LoginView back to x=0 and RegisterView out to x=1400, the reverse of
    /// RegisterViewAction.
    /// </summary>
    public void BackLoginView()
    {
        Vector3 posLoginShow = LoginView.transform.localPosition;
        Vector3 posRegisterHide = RegisterView.transform.localPosition;

        posLoginShow = new Vector3(0, posLoginShow.y, posLoginShow.z);
        posRegisterHide = new Vector3(Screen.width * 1.5f, posRegisterHide.y, posRegisterHide.z);
        TweenPosition ani1 = TweenPosition.Begin(LoginView, 0.4f, Vector3.zero);
        ani1.onFinished.Clear();
        TweenPosition ani2 = TweenPosition.Begin(RegisterView, 0.4f, new Vector3(1400, 0, 0));
        ani2.onFinished.Clear();
    }

    /// <summary>
    /// Brings MainView back to x=0 and moves LoginView out to x=1400; RegisterView is not moved.
    /// </summary>
    public void BackMainView()
    {
        Vector3 posMainShow = MainView.transform.localPosition;
        Vector3 posRegisterHide = RegisterView.transform.localPosition;

        posMainShow = new Vector3(0, posMainShow.y, posMainShow.z);
        posRegisterHide = new Vector3(Screen.width * 1.5f, posRegisterHide.y, posRegisterHide.z);
        TweenPosition ani1 = TweenPosition.Begin(MainView, 0.4f, Vector3.zero);
        ani1.onFinished.Clear();
        TweenPosition ani2 = TweenPosition.Begin(LoginView, 0.4f, new Vector3(1400, 0, 0));
        ani2.onFinished.Clear();
    }

    /// <summary>
    /// Login voi facbook
    /// </summary>
    public void LoginWithFbAction()
    {
        // Any existing Facebook session is logged out first, so each call asks for a fresh login
        // with the three read permissions.
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            Facebook.Unity.FB.LogOut();
        }
        var perms = new List<string>() { "public_profile", "email", "user_friends" };
        Facebook.Unity.FB.LogInWithReadPermissions(perms, this.AuthCallback);
        showProgressLoading("Đang tải dữ liệu...");
    }

    /// <summary>
    /// On success, the access token's user id is kept in fbID and a Graph request for the first and
    /// last name follows. If the user cancels, the loading popup is closed.
    /// </summary>
    void AuthCallback(Facebook.Unity.ILoginResult result)
    {
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            // AccessToken class will have session details
            var aToken = Facebook.Unity.AccessToken.CurrentAccessToken;
            fbID = aToken.UserId;

            Facebook.Unity.FB.API("/me?fields=first_name,last_name", Facebook.Unity.HttpMethod.GET, GetUserNameFbCallBack);
            // Set after the Graph request starts, so the LOGIN reply is saved as channel 3 with
            // empty credentials.
            isFbLogin = true;
        }
        else
        {
            Debug.Log("User cancelled login");
            hideProgressLoading();
        }
    }

    /// <summary>
    /// With no error and a live session, the names are joined with a space and sent with fbID as an
    /// open id login; for example, first_name A and last_name B give "A B". The loading popup stays
    /// up until the server replies. An error or a lost session hides the popup and shows the
    /// message instead.
    /// </summary>
    void GetUserNameFbCallBack(Facebook.Unity.IGraphResult result)
    {
        string resultString;
        if (result.Error != null)
            resultString = "Error Response:\n" + result.Error;
        else if (!Facebook.Unity.FB.IsLoggedIn)
            resultString = "Login cancelled by Player";
        else
        {
            MPHelper.DebugLog("Profile: first name: " + result.ResultDictionary["first_name"]);
            MPHelper.DebugLog("Profile: last name: " + result.ResultDictionary["last_name"]);
            string fullName = result.ResultDictionary["first_name"] + " " + result.ResultDictionary["last_name"];
            UDPConnection.getInstance().sendRequest(RequestDataModel.loginWithOpenID(fbID, fullName));
            return;
        }
        hideProgressLoading();
        showNotificationmsg(resultString);
    }

    /// <summary>
    /// Win 52 game button action
    /// </summary>
    public void Win52MainViewDangNhapAction()
    {
        // LoginView is activated before it slides in, while MainView moves out to x=-1400.
        LoginView.SetActive(true);
        Vector3 posLoginHide = MainView.transform.localPosition;
        Vector3 posRegisterShow = LoginView.transform.localPosition;

        posLoginHide = new Vector3(- (Screen.width * 1.5f), posLoginHide.y, posLoginHide.z);
        posRegisterShow = new Vector3(0, posRegisterShow.y, posRegisterShow.z);

        TweenPosition ani1 = TweenPosition.Begin(MainView, 0.4f, new Vector3(-1400, 0, 0));
        ani1.onFinished.Clear();
        TweenPosition ani2 = TweenPosition.Begin(LoginView, 0.4f, Vector3.zero);
        ani2.onFinished.Clear();
    }

    public void Win52LoginViewDangNhapAction()
    {
        LoginAction();
    }

    /// <summary>
    /// Same slide as RegisterViewAction, except that MainView moves out instead of LoginView.
    /// </summary>
    public void Win52LoginViewRegisterAction()
    {
        Vector3 posLoginHide = MainView.transform.localPosition;
        Vector3 posRegisterShow = RegisterView.transform.localPosition;

        posLoginHide = new Vector3(-(Screen.width * 1.5f), posLoginHide.y, posLoginHide.z);
        posRegisterShow = new Vector3(0, posRegisterShow.y, posRegisterShow.z);

        TweenPosition ani1 = TweenPosition.Begin(MainView, 0.4f, new Vector3(-1400, 0, 0));
        ani1.onFinished.Clear();
        TweenPosition ani2 = TweenPosition.Begin(RegisterView, 0.4f, Vector3.zero);
        ani2.onFinished.Clear();
    }

    public void Win52LoginViewBackAction()
    {
    }

    /// <summary>
    /// Reverse of Win52LoginViewRegisterAction: MainView returns to x=0 and RegisterView moves out
    /// to x=1400.
    /// </summary>
    public void Win52RegisterViewBackAction()
    {
        TweenPosition ani1 = TweenPosition.Begin(MainView, 0.4f, Vector3.zero);
        ani1.onFinished.Clear();
        TweenPosition ani2 = TweenPosition.Begin(RegisterView, 0.4f, new Vector3(1400, 0, 0));
        ani2.onFinished.Clear();
    }

    /// <summary>
    /// When show is true, Group moves out to x=-1400 and HuongDan moves in to x=0. When false, they
    /// swap back and HuongDan is parked at x=1400.
    /// </summary>
    public void ShowHideHuongDan(bool show)
    {
        Vector3 posGroup = show ? new Vector3(-1400, 0, 0) : Vector3.zero;
        Vector3 posHuongDan = show ? Vector3.zero : new Vector3(1400, 0, 0);
        TweenPosition ani1 = TweenPosition.Begin(Group, 0.4f, posGroup);
        ani1.onFinished.Clear();
        TweenPosition ani2 = TweenPosition.Begin(HuongDan, 0.4f, posHuongDan);
        ani2.onFinished.Clear();
    }

    public void Win52RegisterViewRegisterAction()
    {
        RegisterAccountAction();
    }

    /// <summary>
    /// quickPlay action
    /// </summary>
    public void QuickPlayAction()
    {
        IsQuickPlayAction = true;
        isFbLogin = false;
        // The captcha is required only while FirstAppRunning is true. A successful quick play
        // LOGIN reply clears it, after which the request is sent directly.
        if (appConfig.FirstAppRunning)
        {
            PopupCapCha.SetActive(true);
            PopupCapCha.GetComponent<CanvasManager>().Dialog.GetComponent<Animator>().Play("PopupCapchaShow");
            PopupCapCha.GetComponent<CapChaController>().ReloadCapChaAction();
            return;
        }

        showProgressLoading("Đăng nhập...");
        UDPConnection.getInstance().sendRequest(RequestDataModel.QuickPlayLogin("QuickPlay", "QuickPlay", true));
    }

    #region unity event listener

    public void LoginWithFacebookAction()
    {
    }

    /// <summary>
    /// Activates RegisterView and opens it as a dialog instead of sliding it in.
    /// </summary>
    public void DoThanhRegisterViewAction()
    {
        RegisterView.SetActive(true);
        RegisterView.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
    }
    #endregion
    #region socket response

    /// <summary>
    /// The base class handles the response first. A missing code or a code of 0 ends processing
    /// here, so only nonzero codes reach the switch. mid is parsed as an int, and a value that
    /// cannot be parsed throws.
    /// </summary>
    public override void pasterDataResponse(IDictionary response)
    {
        base.pasterDataResponse(response);
        if (response["code"] == null)
        {
            return;
        }

        string mid = response["mid"].ToString();
        Int32 code = Convert.ToInt32(response["code"].ToString());

        if (code == 0)
        {
            return;
        }

        switch (Int32.Parse(mid))
        {
            case MessageID.LOGIN:
                // The LOGIN work is queued on UnityMainThreadDispatcher, so the flags are read
                // when the queued action runs, not when the reply arrived.
                UnityMainThreadDispatcher.Instance().Enqueue(() =>
                {
                    UDPConnection.getInstance().setLogged(true);
                    if (IsQuickPlayAction)
                    {
                        appConfig.FirstAppRunning = false;
                    }
                    // Flags are checked in priority order: register, Facebook, quick play, then
                    // plain login. For example, after registering IsRegisterAction is true, so the
                    // registration fields are saved as channel 1 and the next first start
                    // auto-logs in with them.
                    if (IsRegisterAction)
                    {
                        appConfig.SaveUserName = TxtRegUserName.text;
                        appConfig.SavePass = TxtRegPass.text;
                        appConfig.LastChanelLogin = 1;
                    }
                    else if (isFbLogin)
                    {
                        appConfig.SaveUserName = string.Empty;
                        appConfig.SavePass = string.Empty;
                        appConfig.LastChanelLogin = 3;
                    }
                    else if (IsQuickPlayAction)
                    {
                        appConfig.SaveUserName = string.Empty;
                        appConfig.SavePass = string.Empty;
                        appConfig.LastChanelLogin = 2;
                    }
                    else
                    {
                        appConfig.SaveUserName = TxtUserName.text;
                        appConfig.SavePass = TxtPass.text;
                        appConfig.LastChanelLogin = 1;
                    }
                    
                    // Persists the result so Start can replay the channel on the next launch.
                    appConfig.SaveAppConfig();

                });
                break;

            case MessageID.GET_CAPCHA:
                //pupop ma bao mat
                string capChaTemp = response["a"].ToString();
                appConfig.CapCha = capChaTemp;
                PopupCapCha.GetComponent<CapChaController>().LblCapCha.text = "Vui lòng nhập mã bảo mật " + capChaTemp + " để tiếp tục";
                break;

            default:
                break;
        }

    }
    #endregion

    public void HotLineAction()
    {
        Application.OpenURL("tel://" + appConfig.gameConFig.HotLine);
    }

    public void ExitAppAction()
    {
        // Creates a new confirmation popup from GameUIInstance's prefab. Only btn1 gets a
        // listener, and it quits the app.
        GameObject popup = Instantiate(GameUIInstance.GetPopup());
        popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().setNotificationText("Bạn có muốn thoát game không ?");
        popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().showDialog(true);
        Button btn1 = popup.GetComponent<CanvasManager>().Dialog.GetComponent<DialogManager>().btn1.GetComponent<Button>();
        btn1.onClick.AddListener(() =>
        {
            Application.Quit();
        });
    }
}
