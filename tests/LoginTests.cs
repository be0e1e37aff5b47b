/*
 * Drives a launched game through its login screen and its cloud save, checking the download
 * splash, visitor, Huawei and phone sign-in, the archive buttons, the agreement gate, the save
 * manager's put, get, delete and sync, and the daily login count. Each test launches (or launches
 * with the agreement already accepted), clicks objects by name and steps the player loop so that
 * timers, coroutines and syncs run. The Huawei tests set the HUAWEI_ACCOUNT environment variable
 * and put back its earlier value in a finally block. The sync tests rewrite the signed-in player's
 * remote CharacterInfo.json under DataPath to act as another device.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PlayerIdentity;
using UnityEngine.UI;
using Xunit;

public class LoginTests : GameTest
{
    /// <summary>
    /// Two tests compare the toast text with this exactly, so it must match the string the login
    /// view shows.
    /// </summary>
    const string AgreementToast = "请阅读并勾选同意下方的用户协议与隐私政策";

    /// <summary>A launch with the agreement accepted earlier (ConfigToggle starts on).</summary>
    static void LaunchAgreed()
    {
        // Must be written before Launch. A launch without it refuses VisitLoginBtn with
        // AgreementToast, as AgreementGateAndPagesThenRestoreLoginOnLaunch shows.
        PlayerPrefs.SetInt("Toggle_agreement", 1);
        Launch();
    }

    /// <summary>
    /// Goes false again after LogoutBtn, and a wrong SMS code never makes it true.
    /// </summary>
    static bool LoggedIn => PlayerIdentityManager.Current.loginStatus == LoginStatus.LoggedIn;
    static LoginView View => Screen<LoginView>(UIType.LoginView);
    /// <summary>
    /// Transform.Find also reaches inactive children, so it works on mSelecetLoginTypePanel while
    /// that panel is still hidden.
    /// </summary>
    static GameObject Child(string path) => View.transform.Find(path).gameObject;

    /// <summary>The remote copy of the signed-in player's CharacterInfo dataset, kept by the cloud-save stand-in.</summary>
    string RemoteFile => Directory.GetFiles(Path.Combine(DataPath, "CloudSave", "remote"), "CharacterInfo.json", SearchOption.AllDirectories).Single();

    /// <summary>
    /// Returns the "Value" field of the key's record, or null when the key has no record. For
    /// example, {"Money":{"Value":"250","Version":7}} gives "250". After a Delete the record holds
    /// "", not null.
    /// </summary>
    string Remote(string key) => (string)JsonNode.Parse(File.ReadAllText(RemoteFile))[key]?["Value"];

    /// <summary>A write from another device: the remote record of the key at a new version.</summary>
    void SetRemote(string key, string value, int version)
    {
        // Parses the whole file and replaces a single key, so every other record stays as the game
        // last wrote it.
        var json = JsonNode.Parse(File.ReadAllText(RemoteFile)).AsObject();
        // The sync tests depend on this version: with version 2, "99" wins over a local put of
        // "20" in the conflict test.
        json[key] = new JsonObject { ["Value"] = value, ["Version"] = version };
        File.WriteAllText(RemoteFile, json.ToJsonString());
    }

    [Fact]
    public void DownloadSplashShowsProgressThenLoadsLoginSceneAfterTheImage()
    {
        var go = new GameObject("DownloadScene");
        var slider = new GameObject("mSlider", typeof(Slider)).GetComponent<Slider>();
        var text = new GameObject("mText", typeof(Text)).GetComponent<Text>();
        var image = new GameObject("mRawImage", typeof(RawImage)).GetComponent<RawImage>();
        foreach (var c in new Component[] { slider, text, image }) c.transform.SetParent(go.transform, false);
        image.texture = new Texture();
        var splash = go.AddComponent<DownloadScene>();
        // The splash's private fields are filled by reflection, since no inspector wires them
        // here.
        Set(splash, "mSlider", slider);
        Set(splash, "mText", text);
        Set(splash, "mRawImage", image);
        Set(splash, "Duration", 1f);

        var texts = new List<string>();
        var log = Logged(() =>
        {
            // Reads the label after each of ten frames so that a rising progress can be seen, not
            // just the final text.
            for (int i = 0; i < 10; i++) { PlayerLoop.Step(); texts.Add(text.text); }
        });
        Assert.True(texts.Where(t => t.StartsWith("正在下载资源：")).Distinct().Count() >= 2);   // the progress rises
        Assert.Equal("下载完成,正在加载场景！", text.text);
        Assert.DoesNotContain("LoadScene", log);          // the splash image still shows
        Assert.True(image.gameObject.activeSelf);

        // This one-second wait covers the Duration set above. The splash image has to go and the
        // Login scene load has to be logged inside it.
        log = Logged(() => PlayerLoop.Wait(1));
        Assert.False(image.gameObject.activeSelf);
        Assert.Single(Regex.Matches(log, "LoadScene Assets/Scenes/Login"));
        // A further second logs no load, so the scene is loaded exactly once.
        Assert.DoesNotContain("LoadScene", Logged(() => PlayerLoop.Wait(1)));
    }

    [Fact]
    public void VisitorLoginThenStartOpensMainMenuBehindTheTransition()
    {
        LaunchAgreed();
        Click("VisitLoginBtn");
        Assert.True(LoggedIn);
        Assert.True(Shown("StartBtn") && Shown("LogoutBtn"));
        Assert.False(Shown("VisitLoginBtn") || Shown("HuaweiLoginBtn") || Shown("mLoginStatusPanel"));
        // A characterInfo is loaded for the visitor, and a new player starts on level 1 with no
        // money.
        Assert.NotNull(SaveManager.Instance.characterInfo);
        Assert.Equal(1, PlayerData.Instance.CurLevelID);

        Program.Click("StartBtn");
        // Half a second in, the first transition plays while the login view is still the current
        // UI. After another half second the main menu has replaced it under the second transition.
        PlayerLoop.Wait(0.5f);
        var cut = CutTo.instance;
        Assert.True(cut.Show_Animation.IsPlaying("Zhuan_Yun01"));
        Assert.Equal(UIType.LoginView, UIMgr.Instance.CurOneUI.mUiType);

        PlayerLoop.Wait(0.5f);
        Assert.Equal(UIType.MainUI, UIMgr.Instance.CurOneUI.mUiType);
        Assert.True(cut.End_Animation.IsPlaying("Zhuan_Yun02"));
        Assert.Equal("0", TextOf("TextMoney"));
        Assert.Equal(1, PlayerPrefs.GetInt("Toggle_agreement"));
    }

    [Fact]
    public void HuaweiSignInSignsInAgainOnTheNextLaunchUntilSignedOut()
    {
        // The old value is kept so that the finally block can restore it for later tests in the
        // same process.
        var saved = Environment.GetEnvironmentVariable("HUAWEI_ACCOUNT");
        try
        {
            Environment.SetEnvironmentVariable("HUAWEI_ACCOUNT", "hw-player");
            LaunchAgreed();
            Click("HuaweiLoginBtn");
            // IsAutoHuaweiSinIn remembers the sign-in, which is what makes the next launch sign in
            // by itself.
            Assert.True(LoggedIn && HuaweiLogin.IsAutoHuaweiSinIn());
            Assert.True(Shown("StartBtn"));

            Launch();
            // Straight after a launch nobody is signed in yet, so Start stays hidden until the
            // silent sign-in runs.
            Assert.False(Shown("StartBtn"));
            PlayerLoop.Wait(1);                               // the silent sign-in, a second after the screen opens
            Assert.True(LoggedIn && Shown("StartBtn") && Shown("LogoutBtn"));

            Click("LogoutBtn");
            // Logging out clears both the session and the remembered Huawei sign-in. The next
            // launch therefore stays signed out even after a second.
            Assert.False(LoggedIn || HuaweiLogin.IsAutoHuaweiSinIn());
            Assert.True(Shown("HuaweiLoginBtn") && Shown("VisitLoginBtn"));

            Launch();
            PlayerLoop.Wait(1);
            Assert.False(LoggedIn);
            Assert.True(Shown("HuaweiLoginBtn"));

            // No account from the Huawei side: the status panel closes, nobody is signed in.
            Environment.SetEnvironmentVariable("HUAWEI_ACCOUNT", null);
            Click("HuaweiLoginBtn");
            Assert.False(LoggedIn || Shown("mLoginStatusPanel"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("HUAWEI_ACCOUNT", saved);
        }
    }

    [Fact]
    public void PhoneLoginWithSmsCodeAndCountdown()
    {
        LaunchAgreed();
        PlayerLoop.Wait(1);
        Child("mSelecetLoginTypePanel").SetActive(true);     // LoginBtn, the way in, is hidden by the game
        var codeBtn = Find("VerificationCodeBtn").GetComponent<Button>();

        Program.Run("type NumberInputField 13800138000");
        var log = Logged(() => Click("VerificationCodeBtn"));
        // The code is read back from the logged SMS text. It carries six digits, and the number is
        // sent with the +86 prefix.
        var code = Regex.Match(log, @"SMS to \+8613800138000: your code is (\d{6})").Groups[1].Value;
        Assert.NotEmpty(code);
        Assert.False(codeBtn.interactable);
        PlayerLoop.Wait(1);
        // One second after sending, the label reads 59: the countdown starts from 60.
        Assert.Equal("59", TextOf("VerificationCodeBtn/Text"));
        PlayerLoop.Wait(60);
        // After the full countdown the label and interactability come back, so a new code can be
        // asked for.
        Assert.Equal("获取验证码", TextOf("VerificationCodeBtn/Text"));
        Assert.True(codeBtn.interactable);

        Program.Run("type VerificationCodeInputField " + code);
        Click("mSelecetLoginTypePanel/LoginBtn");
        Assert.False(Shown("mSelecetLoginTypePanel"));
        Assert.True(LoggedIn && Shown("StartBtn"));
        Assert.False(Shown("mLoginStatusPanel"));
    }

    [Fact]
    public void PhoneLoginRejectsInvalidNumbersAndWrongCodes()
    {
        LaunchAgreed();
        PlayerLoop.Wait(1);
        Child("mSelecetLoginTypePanel").SetActive(true);

        // A five-digit number is rejected before sending: no SMS is logged and no countdown
        // starts.
        Program.Run("type NumberInputField 12345");
        var log = Logged(() => Click("VerificationCodeBtn"));
        Assert.DoesNotContain("SMS to", log);
        Assert.True(Find("VerificationCodeBtn").GetComponent<Button>().interactable);   // no countdown

        Program.Run("type NumberInputField 13900139000");
        log = Logged(() => Click("VerificationCodeBtn"));
        var code = Regex.Match(log, @"your code is (\d{6})").Groups[1].Value;
        // Picks a six-digit code that is sure to differ from the one sent.
        var wrong = code == "111111" ? "222222" : "111111";

        Program.Run("type VerificationCodeInputField 12345");   // not six digits: nothing is sent
        Click("mSelecetLoginTypePanel/LoginBtn");
        // A code that is not six digits leaves the phone panel open.
        Assert.True(Shown("mSelecetLoginTypePanel"));

        Program.Run("type VerificationCodeInputField " + wrong);
        log = Logged(() => Click("mSelecetLoginTypePanel/LoginBtn"));
        // A wrong code is turned down by the server with INVALID_SMS_CODE, and every signed-in
        // control stays hidden.
        Assert.Contains("INVALID_SMS_CODE", log);
        Assert.False(LoggedIn || Shown("StartBtn") || Shown("mLoginStatusPanel"));
        Assert.True(Shown("VisitLoginBtn"));
    }

    [Fact]
    public void ArchiveButtonsKeepAndReadTheHuaweiArchive()
    {
        LaunchAgreed();
        PlayerLoop.Wait(1);
        Child("mSelecetLoginTypePanel").SetActive(true);
        // These buttons are indexed by the integer value of LoginType below, so the order of the
        // children must match the order of that enum.
        var buttons = Child("mSelecetLoginTypePanel").GetComponentsInChildren<Button>().Where(b => b.name == "BtnList").ToArray();

        // Before any archive exists, the load fails.
        Assert.Contains("loadArchiveDetails fail", Logged(() => Press(buttons[(int)LoginType.QQ].gameObject)));
        Press(buttons[(int)LoginType.fdsa].gameObject);                       // creates the archive
        Assert.Contains("loadArchiveDetails success:我是测试！", Logged(() => Press(buttons[(int)LoginType.QQ].gameObject)));
        Press(buttons[(int)LoginType.Weibo].gameObject);
        Press(buttons[(int)LoginType.fdsa].gameObject);                       // an archive is kept: not overwritten
        Assert.Contains("Archive summary: 我是张三！！！！~", Logged(() => Press(buttons[(int)LoginType.fgkd].gameObject)));

        var saved = Environment.GetEnvironmentVariable("HUAWEI_ACCOUNT");
        try
        {
            Environment.SetEnvironmentVariable("HUAWEI_ACCOUNT", "hw-archive");
            Press(buttons[(int)LoginType.Weixin].gameObject);                 // the Huawei sign-in, closing the panel
            Assert.False(Shown("mSelecetLoginTypePanel"));
            Assert.True(LoggedIn && Shown("StartBtn"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("HUAWEI_ACCOUNT", saved);
        }
    }

    [Fact]
    public void AgreementGateAndPagesThenRestoreLoginOnLaunch()
    {
        // A plain Launch, with no agreement pref, shows the first-login agreement and refuses the
        // visitor login.
        Launch();
        Click("VisitLoginBtn");
        Assert.False(LoggedIn);
        Assert.Equal(AgreementToast, TextOf("TextToast"));

        Click("YongHu_Btn");
        Assert.True(Shown("User_image"));
        Click("YinSi_Btn");
        Assert.True(Shown("Privacy_image"));
        Assert.False(Shown("User_image"));
        Click("YinSi_X");
        Click("YHXYBtn");
        Assert.True(Shown("User_image"));
        Click("YongHu_Btn_X");
        Assert.False(Shown("User_image") || Shown("Privacy_image"));

        var confirm = Find("QueRenBtn").GetComponent<Button>();
        // QueRenBtn is interactable exactly while ConfigToggle is on, as switching it on, off and
        // on again shows.
        Click("Toggle_Agreement");
        Assert.True(confirm.interactable && Find("ConfigToggle").GetComponent<Toggle>().isOn);
        Click("Toggle_Agreement");
        Assert.False(confirm.interactable || Find("ConfigToggle").GetComponent<Toggle>().isOn);
        Click("Toggle_Agreement");
        Click("QueRenBtn");
        Assert.False(Shown("FirstLogInAgreement"));
        Assert.Equal(1, PlayerPrefs.GetInt("Toggle_agreement"));

        Click("VisitLoginBtn");
        Assert.True(LoggedIn);
        // This session file is captured so the restore on the next launch can be checked to reuse
        // it unchanged.
        var session = File.ReadAllText(Path.Combine(DataPath, "PlayerIdentity", "session.json"));

        Launch();
        // Right after a launch nothing is restored yet. The restore comes within the second that
        // follows.
        Assert.False(LoggedIn || Shown("StartBtn") || Shown("FirstLogInAgreement"));
        PlayerLoop.Wait(1);
        Assert.True(LoggedIn && Shown("StartBtn"));
        Assert.Equal(session, File.ReadAllText(Path.Combine(DataPath, "PlayerIdentity", "session.json")));

        Click("ConfigToggle");                                   // unticked: Start is refused with the toast
        Click("StartBtn");
        Assert.Equal(UIType.LoginView, UIMgr.Instance.CurOneUI.mUiType);
        Assert.Equal(AgreementToast, TextOf("TextToast"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("ChangeToggle"));
    }

    [Fact]
    public void CloudSavePutGetDeleteAndSync()
    {
        LaunchAgreed();
        Click("VisitLoginBtn");
        // The saved bAgreement is false for a new player even though the local pref is 1: the two
        // are kept apart.
        Assert.False(LoginViewManager.Instance.GetBAgreement());

        LoginViewManager.Instance.SetBAgreement(true);
        Assert.True(LoginViewManager.Instance.GetBAgreement());
        // Two frames are enough for the put to reach the remote file.
        PlayerLoop.Step(2);
        Assert.Equal("True", Remote("bAgreement"));

        SaveManager.Instance.Delete("bAgreement");
        PlayerLoop.Step(2);
        Assert.False(LoginViewManager.Instance.GetBAgreement());
        // A delete leaves an empty value remotely rather than removing the key.
        Assert.Equal("", Remote("bAgreement"));

        // A value written on another device comes in with the next sync; the action runs after it.
        SetRemote("Money", "250", 7);
        bool done = false;
        // The completion action is held until the sync finishes. That same sync also brings in the
        // Money value written by the other device.
        SaveManager.Instance.Put("PlayerName", "Lamb", () => done = true);
        Assert.False(done);
        PlayerLoop.Step(2);
        Assert.True(done);
        Assert.Equal("250", SaveManager.Instance.Get("Money"));
        Assert.Equal("Lamb", Remote("PlayerName"));
    }

    [Fact]
    public void SaveManagerPutUnchangedRunsAtOnceAndConflictsTakeTheRemoteValue()
    {
        LaunchAgreed();
        Click("VisitLoginBtn");
        var save = SaveManager.Instance;
        save.Put("Money", "10");
        PlayerLoop.Step(2);

        // Unchanged: the action runs at once and nothing syncs (a remote change does not come in).
        SetRemote("Money", "99", 2);
        bool done = false;
        // Putting the value that is already stored runs the action at once and starts no sync.
        // Because of that, the remote "99" stays out.
        save.Put("Money", "10", () => done = true);
        Assert.True(done);
        PlayerLoop.Step(3);
        Assert.Equal("10", save.Get("Money"));

        // Changed here and remotely: the remote record wins, and the action still runs.
        done = false;
        // A local change that meets a newer remote record takes the remote value, both locally and
        // remotely, and the action still runs.
        save.Put("Money", "20", () => done = true);
        PlayerLoop.Step(3);
        Assert.True(done);
        Assert.Equal("99", save.Get("Money"));
        Assert.Equal("99", Remote("Money"));

        // Signed out: a put is kept locally, but nothing syncs and the action never runs.
        Click("LogoutBtn");
        done = false;
        // Signed out, the put neither syncs nor runs its action, and the remote copy keeps "99".
        save.Put("Money", "30", () => done = true);
        PlayerLoop.Step(3);
        Assert.False(done);
        Assert.Equal("99", Remote("Money"));
    }

    [Fact]
    public void CheckLastLogInCountsOnlyTheDaysFirstLogin()
    {
        // Resets the three prefs to a known state before each launch, with the last login set the
        // given number of days back as yyyyMMdd.
        void LaunchAfter(int days)
        {
            PlayerPrefs.SetString("LastLogIn", DateTime.Now.AddDays(-days).ToString("yyyyMMdd"));
            PlayerPrefs.SetInt("LogInNum", 3);
            PlayerPrefs.SetInt("DayBtn01", 1);
            Launch();
        }

        LaunchAfter(0);                                          // a later login the same day
        Assert.False(CheckLastLogIn.Instance.FirstLogIn);
        Assert.Equal(3, PlayerPrefs.GetInt("LogInNum"));
        Assert.Equal(1, PlayerPrefs.GetInt("DayBtn01"));

        foreach (var (days, count) in new[] { (1, 4), (5, 1) })  // yesterday adds a day; a gap starts again at day 1
        {
            LaunchAfter(days);
            Assert.True(CheckLastLogIn.Instance.FirstLogIn);
            Assert.Equal(count, PlayerPrefs.GetInt("LogInNum"));
            // A first login of the day clears DayBtn01 and stores today's date as the last login.
            Assert.Equal(0, PlayerPrefs.GetInt("DayBtn01"));
            Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), PlayerPrefs.GetString("LastLogIn"));
        }
    }
}
