/*
 * Drives the sign-in screen. Awake hides the post-login controls, wires PlayerIdentityCore events
 * and the buttons to handlers, and shows the first-run agreement dialog unless the stored
 * "Toggle_agreement" flag is set. ShowUI waits one second, then either signs in silently with the
 * store account or restores the saved identity session. Any successful login ends in OnLogin,
 * which swaps the sign-in buttons for Start and Logout and syncs save data. Every sign-in path and
 * Start is gated on ConfigToggle, and Start opens the main menu only after both the Main scene
 * load and the transition animation finish.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.PlayerIdentity;
using UnityEngine.PlayerIdentity.UI;
using UnityEngine.UI;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.SceneManagement;
using UniRx;
using UniRx.Triggers;

public class LoginView : BaseView
{
    #region Handlers
    [SerializeField] private Button LoginBtn;
    [SerializeField] private Button HuaweiLoginBtn;
    [SerializeField] private LoginStatusPanel mLoginStatusPanel;
    /// <summary>
    /// Fetched from the same GameObject in Awake, so that object must carry a PlayerIdentityCore
    /// component.
    /// </summary>
    private PlayerIdentityCore mPlayerIdentityCore;
    [SerializeField] private SelecetLoginTypePanel mSelecetLoginTypePanel;
    [SerializeField] private Button VisitLoginBtn;
    [SerializeField] private Button StartBtn;
    [SerializeField] private Toggle ConfigToggle;
    [SerializeField] private Image SliderImage;
    [SerializeField] private GameObject SliderGO;
    [SerializeField] private Button AgreementBtn;
    [SerializeField] private Button LogoutBtn;
    #endregion

    public Button YinSi_Btn;
    public Button YinSi_X;//关闭按钮
    public Button YongHu_Btn;
    public Button YongHu_Btn_X;//关闭按钮
    public Image User_image;//用户
    public Image Privacy_image;//隐私
    /// <summary>
    /// Handle of the Main scene load; UpdateLoadScene polls it until it reports done.
    /// </summary>
    private AsyncOperationHandle mAsync;
    /// <summary>
    /// Set only by a successful OnCodeResult and cleared when the login type panel opens.
    /// PhoneLogin sends whatever it holds, so a phone login made before a code arrives sends null.
    /// </summary>
    private String verificationId;

    public Toggle Toggle_Agreement;

    public GameObject FirstLogInAgreement;
    public Button CloseBtn;
    public Button QueRenBtn;

    public Button YSYYBtn;
    public Button YHXYBtn;
    /// <summary>
    /// Assigned in Awake with no guard, so the last LoginView to wake is the one
    /// SelecetLoginTypePanel reaches through it.
    /// </summary>
    public static LoginView Instance;
    private void Awake()
    {
        Instance = this;
        SliderGO.SetActive(false);
        mLoginStatusPanel.gameObject.SetActive(false);
        mSelecetLoginTypePanel.gameObject.SetActive(false);
        StartBtn.gameObject.SetActive(false);
        LogoutBtn.gameObject.SetActive(false);
        mPlayerIdentityCore = GetComponent<PlayerIdentityCore>();
        // Anonymous and account logins share one handler, so both lead to the same button swap and
        // save sync.
        mPlayerIdentityCore.onAnonymousLogin.AddListener(OnLogin);
        mPlayerIdentityCore.onLogin.AddListener(OnLogin);
        mPlayerIdentityCore.onLogout.AddListener(OnLogout);
        mPlayerIdentityCore.onError.AddListener(OnError);
        LoginBtn.onClick.AddListener(OnClickLoginBtn);
        HuaweiLoginBtn.onClick.AddListener(OnClickHuaweiLoginBtn);
        VisitLoginBtn.onClick.AddListener(OnClickVisitLoginBtn);
        ConfigToggle.onValueChanged.AddListener(OnValueChangeToggle);
        StartBtn.onClick.AddListener(OnClickStartBtn);
        LogoutBtn.onClick.AddListener(OnClickLogoutBtn);
        AgreementBtn.onClick.AddListener(OnClickAgreementBtn);

        CloseBtn.onClick.AddListener(CloseFirstLogInAgreement);
        QueRenBtn.onClick.AddListener(CloseFirstLogInAgreement);
        Toggle_Agreement.onValueChanged.AddListener(isOn => Toggle_agreement());

        YSYYBtn.onClick.AddListener(Privacy);
        YinSi_Btn.onClick.AddListener(Privacy);
        YinSi_X.onClick.AddListener(Privacy_X);

        YHXYBtn.onClick.AddListener(User);
        YongHu_Btn.onClick.AddListener(User);
        YongHu_Btn_X.onClick.AddListener(User_X);
        // Seeding the key with 0 makes a first run take the branch below that shows the agreement
        // dialog.
        if (!PlayerPrefs.HasKey("Toggle_agreement"))
        {
            PlayerPrefs.SetInt("Toggle_agreement", 0);
        }

        // 0 means the terms have not been accepted yet, so the dialog shows and the gating toggle
        // starts off. Any other value starts the toggle on and skips the dialog.
        if (PlayerPrefs.GetInt("Toggle_agreement") == 0)
        {
            Debug.LogError("Toggle_agreement ==0");
            FirstLogInAgreement.gameObject.SetActive(true);
            ConfigToggle.isOn = false;
        }
        else
        {
            Debug.LogError("Toggle_agreement !=0");
            FirstLogInAgreement.gameObject.SetActive(false);
            ConfigToggle.isOn = true;
        }

        // Kept hidden here, and ShowLoginBtn never shows it again, unlike the other sign-in
        // buttons.
        LoginBtn.gameObject.SetActive(false);//华为账号登录
    }

    /// <summary>
    /// Both the close button and the confirm button end here, so dismissing the first-run dialog
    /// either way records the terms as accepted.
    /// </summary>
    private void CloseFirstLogInAgreement()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        FirstLogInAgreement.gameObject.SetActive(false);
        PlayerPrefs.SetInt("Toggle_agreement", 1);
    }
    /// <summary>
    /// Wired in Awake to the dialog's checkbox: it copies the checkbox onto ConfigToggle and
    /// enables the confirm button only while that checkbox is on.
    /// </summary>
    public void Toggle_agreement()
    {
        ConfigToggle.isOn = Toggle_Agreement.isOn;//两个toggles同步
        if (Toggle_Agreement.isOn)
        {

            QueRenBtn.interactable = true;
        }
        else
        {
            QueRenBtn.interactable = false;
        }

    }

    /// <summary>
    /// 华为账号登录
    /// </summary>
    private void OnClickHuaweiLoginBtn()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        // Same agreement gate as every sign-in entry point. Without it, a toast shows and nothing
        // else happens.
        if (!ConfigToggle.isOn)
        {
            UIMgr.Instance.ShowToast("请阅读并勾选同意下方的用户协议与隐私政策", 2f);
            return;
        }
        HuaweiLogin.signIn();
    }

    public override void ShowUI(OpenUIMsgType msg, object param, Action enterAction)
    {
        GameObject bg = GameObject.Find("UIBG");
        if (bg != null)
        {
            Destroy(bg, 1);
        }

        gameObject.SetActive(true);
        if (enterAction != null) enterAction();
        AudioManager.Instance.PlayAudio(269);
        // The silent sign-in runs one second after the screen opens. Its success arrives through
        // the onLogin listener, and a failure arrives through onError.
        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(l =>
        {
            if (HuaweiLogin.IsAutoHuaweiSinIn())
            {
                HuaweiLogin.AutosignIn();
            }
            else
            {
                Debug.Log("RestoreLogin");
                PlayerIdentityManager.Current.RestoreLogin();
            }
        });
    }

    public override void CloseUI()
    {
        gameObject.SetActive(false);
    }
    private void OnClickLogoutBtn()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        Logout();
    }

    /// <summary>
    /// Start is only visible after a login, but it still checks the toggle. Passing the check also
    /// stores the agreement flag, so the first-run dialog stays hidden on the next launch.
    /// </summary>
    private void OnClickStartBtn()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        Debug.Log("点击登录按钮");

        if (!ConfigToggle.isOn)
        {
            UIMgr.Instance.ShowToast("请阅读并勾选同意下方的用户协议与隐私政策",2f) ;
            return;
        }

        CutTo.instance.Show_CutTo_YunCai();

        PlayerPrefs.SetInt("Toggle_agreement", 1);
        StartCoroutine(UpdateLoadScene());
    }

    /// <summary>
    /// Waits first for the Single-mode Main scene load and then for the transition animation. The
    /// main menu opens only once the new scene is in place and the cover is ready to lift.
    /// </summary>
    private IEnumerator UpdateLoadScene()
    {
        mAsync = Addressables.LoadSceneAsync("Assets/Scenes/Main", LoadSceneMode.Single, true);
        Debug.Log("进入");
        while (!mAsync.IsDone) yield return null;

        while (!CutTo.instance.IsAnimationDone()) yield return null;
        UIMgr.Instance.OpenUI(UIType.MainUI);
        CutTo.instance.End_CutTo_YunCai();
    }

    /// <summary>
    /// true shows the sign-in choices and hides Start and Logout; false does the reverse. It is
    /// called only from the identity callbacks, so the buttons follow the last login, logout or
    /// error event.
    /// </summary>
    private void ShowLoginBtn(bool isshow)
    {
        HuaweiLoginBtn.gameObject.SetActive(isshow);
        VisitLoginBtn.gameObject.SetActive(isshow);
        StartBtn.gameObject.SetActive(!isshow);
        LogoutBtn.gameObject.SetActive(!isshow);
    }

    private void OnClickAgreementBtn()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
    }

    /// <summary>
    /// Mirrors the toggle into the "ChangeToggle" PlayerPrefs key as a float of 1 or 0.
    /// </summary>
    private void OnValueChangeToggle(bool isOn)
    {
        if (isOn)
        {
            PlayerPrefs.SetFloat("ChangeToggle", 1);
        }
        else
        {
            PlayerPrefs.SetFloat("ChangeToggle", 0);
        }
    }


    private void OnClickVisitLoginBtn()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        if (!ConfigToggle.isOn)
        {
            UIMgr.Instance.ShowToast("请阅读并勾选同意下方的用户协议与隐私政策", 2f);
            return;
        }
        LoginAnonymous();
    }

    private void OnClickLoginBtn()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        if (!ConfigToggle.isOn)
        {
            UIMgr.Instance.ShowToast("请阅读并勾选同意下方的用户协议与隐私政策", 2f);
            return;
        }
        // Clearing the id here means a code from an earlier request is not reused for a new phone
        // login.
        mSelecetLoginTypePanel.gameObject.SetActive(true);
        verificationId = null;
    }

    #region Public Methods
    public void Login(string email, string password)
    {
        mPlayerIdentityCore.Login(email, password);
        mLoginStatusPanel.Show();
    }
    public void Logout()
    {
        // A store-account session signs out through its own helper and returns early, so
        // PlayerIdentityCore.Logout and its onLogout callback are skipped in that case.
        if (HuaweiLogin.IsHuaweiLogin())
        {
            HuaweiLogin.SignOut();
            return;
        }
        mPlayerIdentityCore.Logout();
    }
    public void LoginAnonymous()
    {
        mPlayerIdentityCore.LoginAnonymous();
        mLoginStatusPanel.Show();
    }

    public void PhoneLogin(string smsCodeText)
    {
        // The status panel opens before the request and is hidden again by OnLogin or OnError.
        mLoginStatusPanel.Show();
        mPlayerIdentityCore.PhoneLogin(smsCodeText, verificationId);
    }

    public void ShowLoginStatusPanel(Boolean flag = true)
    {
        mLoginStatusPanel.Show(flag);
    }

    public void RequestSmsCode(string phonenumber)
    {
        mPlayerIdentityCore.RequestSmsCode(phonenumber, OnCodeResult);
    }
    private void OnCodeResult(PlayerIdentityBackendSubsystem.CreateSmsCodeCallbackArgs args)
    {
        // Only a success stores the id; after a failure the previous value stays.
        if (args.error == null)
        {
            Debug.LogError("获取验证码成功 ：" + args.verificationId);
            verificationId = args.verificationId;
        }
        else
        {
            Debug.LogError("获取验证码失败");
        }
    }
    #endregion

    #region Unit Events
    public void OnLogin()
    {
        Debug.Log("OnLogin");
        ShowLoginBtn(false);
        // PlayerData is initialised twice: once at once from local save state, and again in the
        // SyncData callback, so values brought in by the sync replace the local ones.
        SaveManager.Instance.Init();
        PlayerData.Instance.Init();
        mLoginStatusPanel.Show(false);

        SaveManager.Instance.SyncData(() =>
        {
            PlayerData.Instance.Init();
        });
    }
    // Unit动作 - 注销
    public void OnLogout()
    {
        ShowLoginBtn(true);
        mLoginStatusPanel.Show(false);
    }
    /// <summary>
    /// 登录失败
    /// </summary>
    public void OnError()
    {
        // Same reset as OnLogout, so a failed login puts the sign-in choices back on screen.
        ShowLoginBtn(true);
        mLoginStatusPanel.Show(false);
    }
    #endregion
    //User协议
    public void User()
    {
        Debug.Log("User协议");
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        // Shows the user terms and hides the privacy terms, so only one document overlay is
        // visible at a time. Privacy does the mirror image.
        User_image.gameObject.SetActive(true) ;//用户协议
        Privacy_image.gameObject.SetActive(false);//隐私政策
    }
    //关闭用户协议
    public void User_X()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        User_image.gameObject.SetActive(false);//用户协议
    }
    //隐私协议
    public void Privacy()
    {
        Debug.Log("Privacy协议");
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        Privacy_image.gameObject.SetActive(true);//隐私政策
        User_image.gameObject.SetActive(false);//用户协议
    }
    //关闭隐私协议
    public void Privacy_X()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        Privacy_image.gameObject.SetActive(false);//隐私政策
    }

}
