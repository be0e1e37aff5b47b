using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstLaunchLoadsTablesAndOpensLoginWithAgreementAndVideo()
    {
        Launch();
        Assert.True(ExcelDataManager.Instance.BInit);
        Assert.Equal(UIType.LoginView, UIMgr.Instance.CurOneUI.mUiType);
        Assert.NotNull(Find("FirstLogInAgreement"));
        Assert.NotNull(Find("VideoPanel"));
        Assert.False(AudioManager.Instance.AudioSources[0].enabled);

        PlayerLoop.Wait(4);
        Assert.Null(Find("VideoPanel"));
        Assert.True(AudioManager.Instance.AudioSources[0].enabled);

        Click("QueRenBtn");
        Launch();
        Assert.Null(Find("FirstLogInAgreement"));
        Assert.Null(Find("VideoPanel"));
    }
}
