/*
 * Checks the first launch from start to finish. Logged records the log while Launch loads the data
 * tables and the login scene once, with a download splash on the way. The login view then shows
 * the agreement dialog and an intro video, and the music source stays disabled until the video is
 * gone. Confirming the agreement works only after its toggle is ticked, and after that a later
 * launch shows neither the dialog nor the video.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstLaunchLoadsTablesAndOpensLoginWithAgreementAndVideo()
    {
        var log = Logged(Launch);
        Assert.True(ExcelDataManager.Instance.BInit);
        Assert.Equal(UIType.LoginView, UIMgr.Instance.CurOneUI.mUiType);
        Assert.NotNull(Find("FirstLogInAgreement"));
        Assert.NotNull(Find("VideoPanel"));
        Assert.False(AudioManager.Instance.AudioSources[0].enabled);
        Assert.Contains("mText.text:正在下载资源：", log);      // the download splash
        Assert.Equal("下载完成,正在加载场景！", TextOf("mText"));
        // Exactly one match means the login scene is loaded once, not again after the splash.
        Assert.Single(Regex.Matches(log, "LoadScene Assets/Scenes/Login"));

        PlayerLoop.Wait(4);
        Assert.Null(Find("VideoPanel"));
        Assert.True(AudioManager.Instance.AudioSources[0].enabled);

        // Before the toggle is ticked the confirm button is not interactable, so the click below
        // does nothing.
        Assert.False(Find("QueRenBtn").GetComponent<Button>().interactable);
        Click("QueRenBtn");             // not ticked: the dialog stays
        Assert.NotNull(Find("FirstLogInAgreement"));
        Click("Toggle_Agreement");
        Click("QueRenBtn");
        Launch();
        Assert.Null(Find("FirstLogInAgreement"));
        Assert.Null(Find("VideoPanel"));
    }
}
