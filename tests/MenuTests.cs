// The main menu, settings, daily sign-in, prop shop and backpack, with the rules
// they rest on (UIMgr's levels, PlayerData's defaults and saved counts, the sign-in days).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test begins with EnterMainMenu and drives the game by clicking named objects. It then
/// checks UIMgr's current screens, PlayerData and PlayerPrefs, so these names are the contract with
/// the menu code.
/// </summary>
public class MenuTests : GameTest
{
    /// <summary>A later launch: the saved login comes back, then Start opens the main menu.</summary>
    static void Relaunch()
    {
        Launch();
        PlayerLoop.Wait(1);
        Click("StartBtn");
        PlayerLoop.Wait(3);
    }

    /// <summary>The next day's launch: the last login is dated yesterday.</summary>
    static void NextDay()
    {
        // The date is written in yyyyMMdd form, so the following launch counts as a new day
        // without the system clock changing.
        PlayerPrefs.SetString("LastLogIn", DateTime.Now.AddDays(-1).ToString("yyyyMMdd"));
        Relaunch();
    }

    /// <summary>The active children of an active object, in order.</summary>
    static Transform[] Rows(string name) => Find(name).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray();
    /// <summary>
    /// The null-conditional gives null instead of throwing when the Image has no sprite.
    /// </summary>
    static string SpriteOf(string name) => Find(name).GetComponent<Image>().sprite?.name;
    /// <summary>
    /// This reads Button.interactable, not visibility, so tests pair it with Shown where both
    /// matter.
    /// </summary>
    static bool Enabled(string name) => Find(name).GetComponent<Button>().interactable;

    [Fact]
    public void MainMenuShowsThePlayerOpensEachPanelAndStartsTheLevel()
    {
        EnterMainMenu();
        // With level 5 saved before the relaunch, the level strip shows the previous, current and
        // next levels: 4, 5 and 6.
        SaveManager.Instance.Put(PlayerDataStr.LevelIDStr, "5");
        PlayerData.Instance.AddMoney(120);
        Relaunch();
        Assert.Equal("120", TextOf("TextMoney"));
        Assert.Equal(new[] { "4", "5", "6" }, Rows("MainUI(Clone)").Where(t => t.name == "TextsLevel").Select(t => t.GetComponent<Text>().text));
        Assert.Equal("方块王国", TextOf("TextKindomName"));
        // The label follows money changes without reopening the menu: 120 + 30 = 150.
        PlayerData.Instance.AddMoney(30);
        Assert.Equal("150", TextOf("TextMoney"));

        // Each button must make its panel CurUI and active. The loop never closes a panel, so each
        // opening has to replace the previous level-2 screen.
        foreach (var (button, screen) in new[] { ("BtnSetUp", UIType.SetPanel), ("BtnSignin", UIType.SignInPanel),
                     ("BtnShopping", UIType.ShopPanel), ("BtnKnapsack", UIType.BackPackPanel) })
        {
            Click(button);
            Assert.Equal(screen, UIMgr.Instance.CurUI.mUiType);
            Assert.True(UIMgr.Instance.CurUI.gameObject.activeInHierarchy);
        }
        // The gold shop is checked only by being shown, not through CurUI.
        Click("BtnAddMoney");
        Assert.True(Shown("GoldShopPanel(Clone)"));
        // The map and the game view change CurOneUI rather than CurUI, and BtnColse on the chapter
        // screen returns to MainUI.
        Click("BtnMap");
        Assert.Equal(UIType.ChapterUI, UIMgr.Instance.CurOneUI.mUiType);
        Click("BtnColse");
        Assert.Equal(UIType.MainUI, UIMgr.Instance.CurOneUI.mUiType);

        Click("BtnStart");
        PlayerLoop.Wait(2);
        Assert.Equal(UIType.GameViewUI, UIMgr.Instance.CurOneUI.mUiType);
        // The game view's title comes from the saved level 5.
        Assert.Equal("第5关", TextOf("TextLevel"));
    }

    [Fact]
    public void StartRefusesALockedLevel()
    {
        EnterMainMenu();
        PlayerData.Instance.CurLevelID = 7;     // chapter 2, not bought: the buy panel
        Click("BtnStart");
        PlayerLoop.Wait(2);
        Assert.True(Shown("BuyProductPanel"));
        // CurOneUI stays MainUI in both refusals, so a locked level never loads the game view.
        Assert.Equal(UIType.MainUI, UIMgr.Instance.CurOneUI.mUiType);
        PlayerData.Instance.CurLevelID = 13;    // no questions yet: a toast
        Click("BtnStart");
        Assert.Equal("当前关卡尚未开放，后续更精彩，敬请期待！", TextOf("TextToast"));
        Assert.Equal(UIType.MainUI, UIMgr.Instance.CurOneUI.mUiType);
    }

    [Fact]
    public void TheDaysFirstLoginOpensTheSignInPanel()
    {
        EnterMainMenu();
        // The check is on UIDic rather than on visibility, so the panel must not have been created
        // at all.
        Assert.False(UIMgr.Instance.UIDic.ContainsKey(UIType.SignInPanel));   // a later login the same day

        // Marking day one as claimed before the next-day launch makes the panel open on day two
        // with one day covered.
        PlayerPrefs.SetInt("DayBtn01", 1);
        NextDay();
        Assert.Equal(UIType.SignInPanel, UIMgr.Instance.CurUI.mUiType);
        Assert.True(Shown("SevenDays"));
        Assert.True(Shown("Btn_LingQu") && Enabled("Btn_LingQu"));
        // Each Zhe child marks a covered day, so a count of 1 means only day one.
        Assert.Equal(1, Rows("SevenDays").Count(t => t.name == "Zhe"));    // yesterday covered
    }

    [Fact]
    public void SettingsKeepSwitchesRenameAndShowPagesAndLevel()
    {
        EnterMainMenu();
        Click("BtnSetUp");
        // A new player is on level 1. The label then follows UpdateLevelText broadcasts carrying a
        // level number, so 5 becomes 第5关.
        Assert.Equal("第1关", TextOf("LeveText"));
        EventManager.Broadcast(EventType.UpdateLevelText, 5);
        Assert.Equal("第5关", TextOf("LeveText"));

        // Music is AudioSources[0] and sound effects are AudioSources[1]. Muting music also
        // switches its icon to the Guan_Y sprite.
        Click("YinYue_Btn");
        Click("YinXiao_Btn");
        Assert.Equal(0f, AudioManager.Instance.AudioSources[0].volume);
        Assert.Equal(0f, AudioManager.Instance.AudioSources[1].volume);
        Assert.Equal("Guan_Y", SpriteOf("YinYue"));

        Click("changeName_Btn");
        // Program.Run types into the name field. Confirming updates both the label and
        // PlayerData.Name.
        Program.Run("type InPut_Name Tom");
        Click("InPut_Btn");
        Assert.Equal("Tom", TextOf("Name"));
        Click("changeName_Btn");
        Click("InPut_Btn");             // empty: ignored, the dialog closes
        Assert.False(Shown("Image_changeName"));
        Assert.Equal("Tom", TextOf("Name"));
        Assert.Equal("Tom", PlayerData.Instance.Name);

        // Each dialog closes with its own X button, and opening privacy after the user agreement
        // leaves only privacy shown.
        Click("YongHu_Btn");
        Assert.True(Shown("User_image"));
        Click("YongHu_Btn_X");
        Click("YinSi_Btn");
        Assert.False(Shown("User_image"));
        Assert.True(Shown("Privacy_image"));
        Click("YinSi_X");
        Assert.False(Shown("Privacy_image"));
        // The path prefix picks the settings panel's own Btn_Close.
        Click("SetPanel(Clone)/Btn_Close");
        Assert.False(Shown("SetPanel(Clone)"));

        Relaunch();                     // kept and applied on the next launch
        Assert.Equal(0f, AudioManager.Instance.AudioSources[0].volume);
        Assert.Equal(0f, AudioManager.Instance.AudioSources[1].volume);
        Click("BtnSetUp");
        Assert.Equal("Guan_Y", SpriteOf("YinYue"));
        Assert.Equal("Tom", TextOf("Name"));
        Click("YinYue_Btn");            // one tap unmutes
        // Unmuting restores a volume of 0.5, not 1.
        Assert.Equal(0.5f, AudioManager.Instance.AudioSources[0].volume);
        Assert.Equal("Kai_Y", SpriteOf("YinYue"));
        Assert.Equal(0, PlayerPrefs.GetInt("AudioYinYue"));
    }

    [Fact]
    public void DailySignInListsSevenDaysClaimsTodayAndShowsRewardDetails()
    {
        EnterMainMenu();
        Click("BtnSignin");
        // The seven day rows are named 1 to 7. Child 0 holds the day title and child 2 the reward
        // count: day 1 gives 50 gold, and days 2 and 7 give one item each.
        var days = Rows("SevenDays/Imagetransform");
        Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7" }, days.Select(t => t.name));
        Assert.Equal("第2天", days[1].GetChild(0).GetComponent<Text>().text);
        Assert.Equal(new[] { "X50", "X1", "X1" }, new[] { days[0], days[1], days[6] }.Select(t => t.GetChild(2).GetComponent<Text>().text));
        // For a new player today is day 1, whose row uses the DangTian sprite.
        Assert.Equal("DangTian", days[0].GetComponent<Image>().sprite.name);

        // Claiming day 1 takes a new player's money from 0 to 50, updates the label, disables the
        // button and stores 1 under DayBtn01.
        Click("Btn_LingQu");
        Assert.Equal(50, PlayerData.Instance.Money);
        Assert.Equal("50", TextOf("TextMoney"));
        Assert.False(Enabled("Btn_LingQu"));
        Assert.Equal(1, PlayerPrefs.GetInt("DayBtn01"));
        Assert.True(Shown("ShowProp"));
        // The ShowProp reward popup hides itself after a delay, and six units is enough for it to
        // be gone.
        PlayerLoop.Wait(6f);
        Assert.False(Shown("ShowProp"));

        // Paths read Imagetransform/day/child. Day 2's child 2 is its eraser, which opens the
        // explanation, while day 1's child 1 is gold and opens nothing.
        Click("Imagetransform/2/2");     // an eraser: its detail popup
        Assert.True(Shown("SignInPanel(Clone)/PropExplain"));
        Assert.Equal("魔法橡皮擦", TextOf("SignInPanel(Clone)/PropExplain/Name"));
        Click("QueRen");
        Click("Imagetransform/1/1");     // gold only: no popup
        Assert.False(Shown("SignInPanel(Clone)/PropExplain"));
    }

    [Fact]
    public void SignInDaysGivePropsAnOutfitOnDaySevenThenDailyGoldOnce()
    {
        EnterMainMenu();
        NextDay();                      // day 2: an eraser
        Click("Btn_LingQu");
        // The eraser is prop id 1.
        Assert.Equal(1, PlayerData.Instance.GetPropCount(1));
        Click("Btn_CloseSeven");
        Click("BtnSignin");             // reopened today: claimed
        Assert.False(Enabled("Btn_LingQu"));
        // Two marks mean days 1 and 2 are both covered after the claim.
        Assert.Equal(2, Rows("SevenDays").Count(t => t.name == "Zhe"));

        // With LogInNum at 6, the next-day launch counts as day seven (6 + 1).
        PlayerPrefs.SetInt("LogInNum", 6);
        NextDay();                      // day 7: the wizard outfit
        // Day seven's row uses its own Seventh_DangTian sprite. Claiming it gives outfit 1 and
        // marks all seven rows.
        Assert.Equal("Seventh_DangTian", SpriteOf("DiQiTian_Image"));
        Click("Btn_LingQu");
        Assert.Equal(1, PlayerData.Instance.GetDressUpCount(1));
        Assert.Equal(7, Rows("SevenDays").Count(t => t.name == "Zhe"));

        NextDay();                      // day 8: the daily panel, 200 gold once a day
        Assert.True(Shown("EveryDays"));
        Assert.False(Shown("SevenDays"));
        // Money is read first, so rewards from earlier days don't affect the sums below.
        int money = PlayerData.Instance.Money;
        Click("Btn_QueDing");
        // Two clicks on the same day add 200 only once.
        Click("Btn_QueDing");
        Assert.Equal(money + 200, PlayerData.Instance.Money);
        Relaunch();                     // the same day again: nothing more
        Click("BtnSignin");
        Click("Btn_QueDing");
        Assert.Equal(money + 200, PlayerData.Instance.Money);
        NextDay();                      // day 9
        // On a new day the daily panel opens by itself. Closing it and reopening from BtnSignin
        // still allows one claim: money + 400.
        Click("Btn_CloseEvery");
        Click("BtnSignin");
        Click("Btn_QueDing");
        Assert.Equal(money + 400, PlayerData.Instance.Money);
    }

    [Fact]
    public void OlderReceiveAwardPanelGivesTodaysGoldOnce()
    {
        EnterMainMenu();
        // LogInNum 3 makes the third button today's, so only index 2 is interactable.
        PlayerPrefs.SetInt("LogInNum", 3);
        // The component is built by hand with seven buttons, their GameObjects and seven hidden
        // done images, because the test sets its fields directly.
        var go = new GameObject("ReceiveAward");
        var award = go.AddComponent<ReceiveAward>();
        award.Btn_SevenDays = Enumerable.Range(1, 7).Select(i => new GameObject("Day" + i).AddComponent<Button>()).ToArray();
        award.Btn_SevenDays2 = award.Btn_SevenDays.Select(b => b.gameObject).ToArray();
        award.Image_SevenDays = Enumerable.Range(1, 7).Select(i =>
        {
            var image = new GameObject("Done" + i).AddComponent<Image>();
            image.gameObject.SetActive(false);
            return image;
        }).ToArray();
        // One player-loop step lets the component start before the key press and the checks.
        PlayerLoop.Step();
        Program.Run("key S");
        Assert.Equal(new[] { false, false, true, false, false, false, false }, award.Btn_SevenDays.Select(b => b.interactable));

        // Index 0 is not interactable, so its click adds nothing. Today's claim gives 100 gold
        // once, stores 3 under DayBtn01 and shows the done images for days 1 to 3.
        award.Btn_SevenDays[0].OnPointerClick(null);
        award.Btn_SevenDays[2].OnPointerClick(null);
        award.Btn_SevenDays[2].OnPointerClick(null);     // claimed: a second click gives nothing
        PlayerLoop.Step();
        Assert.Equal(100, PlayerData.Instance.Money);
        Assert.Equal(3, PlayerPrefs.GetInt("DayBtn01"));
        Assert.Equal(new[] { true, true, true, false, false, false, false }, award.Image_SevenDays.Select(i => i.gameObject.activeSelf));
    }

    [Fact]
    public void PropShopListsBuysWithGoldAndSendsThePoorToTheGoldShop()
    {
        EnterMainMenu();
        // Starting at 120 gold, the shop lists seven rows named 1 to 7, and row 2 shows its price
        // 80 in child 3.
        PlayerData.Instance.AddMoney(120);
        Click("BtnShopping");
        var rows = Rows("ShopPanel(Clone)/Imagetransform");
        Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7" }, rows.Select(t => t.name));
        Assert.Equal("80", rows[1].GetChild(3).GetComponent<Text>().text);

        // Row 1 is the eraser at 50 each. Btn_jia raises the quantity to 2 and the total to 100,
        // and confirming charges 100 (120 → 20), adds two erasers and closes BUY.
        Click("Imagetransform/1");
        Assert.True(Shown("BUY"));
        Assert.Equal("50", TextOf("SUM_Text"));
        Assert.Equal("擦掉一个错误答案", TextOf("ShuoMing_Text"));
        Click("Btn_jia");
        Assert.Equal("2", TextOf("Num_Text"));
        Assert.Equal("100", TextOf("SUM_Text"));
        Click("Btn_QueDing");
        Assert.Equal(20, PlayerData.Instance.Money);
        Assert.Equal("20", TextOf("TextMoney"));
        Assert.Equal(2, PlayerData.Instance.GetPropCount(1));
        Assert.False(Shown("BUY"));

        Click("Imagetransform/1");      // 50 gold, 20 owned: the gold shop opens over the shop
        Click("Btn_QueDing");
        Assert.True(Shown("GoldShopPanel(Clone)"));
        Assert.True(Shown("ShopPanel(Clone)"));
        // The shop stays CurUI under the gold shop, and neither money nor erasers change.
        Assert.Equal(UIType.ShopPanel, UIMgr.Instance.CurUI.mUiType);
        Assert.Equal(20, PlayerData.Instance.Money);
        Assert.Equal(2, PlayerData.Instance.GetPropCount(1));
        Click("GoldShopPanel(Clone)/Close_Btn");
        Click("Btn_ShuoMing");          // explanations: type 1 left, type 2 right
        // Four type-1 names on the left and three type-2 rows on the right make seven, the same
        // count as the shop rows.
        Assert.Equal(new[] { "魔法橡皮擦", "魔法棒", "重新出题", "显示答案" },
            Rows("Imagetransform1").Select(t => t.GetChild(0).GetComponent<Text>().text));
        Assert.Equal(3, Rows("Imagetransform2").Length);
    }

    [Fact]
    public void BackpackShowsOwnedPropsWithDetailsAndWearsOutfits()
    {
        EnterMainMenu();
        // Only owned props get rows, in id order, so ids 1 and 6 appear. Child 1 of a row shows
        // its count.
        PlayerData.Instance.AddProp(1, 2);
        PlayerData.Instance.AddProp(6, 3);
        PlayerData.Instance.AddDressUp(1);
        PlayerData.Instance.AddDressUp(3);
        Click("BtnKnapsack");
        var rows = Rows("BackPackPanel(Clone)/Imagetransform");
        Assert.Equal(new[] { "1", "6" }, rows.Select(t => t.name));
        Assert.Equal("3", rows[1].GetChild(1).GetComponent<Text>().text);
        Click("Imagetransform/6");
        Assert.Equal("重新出题", TextOf("BackPackPanel(Clone)/PropExplain/Name"));
        // The count is wrapped in markup, so the test looks for >3< rather than the whole text.
        Assert.Contains(">3<", TextOf("BackPackPanel(Clone)/PropExplain/Num"));
        Assert.Contains("换一道新的题目", TextOf("BackPackPanel(Clone)/PropExplain/Story"));
        Click("QueRen");
        Assert.False(Shown("BackPackPanel(Clone)/PropExplain"));

        // The outfit tab lists the two owned outfits. The DressUpText child shows which one is
        // worn.
        Click("BtnDressUp");
        var outfits = Rows("BackPackPanel(Clone)/Imagetransform");
        Assert.Equal(2, outfits.Length);
        bool[] Worn() => outfits.Select(o => o.Find("DressUpText").gameObject.activeSelf).ToArray();
        Assert.Equal(new[] { false, false }, Worn());
        // The second outfit row is outfit 3. Wearing another outfit moves the mark, and clicking
        // the worn one takes it off, setting the id to 0.
        Click("DressUpPrefab(Clone)#2");
        Assert.Equal(3, PlayerData.Instance.CurDressUpID);
        Assert.Equal(new[] { false, true }, Worn());
        outfits[0].GetComponent<Button>().OnPointerClick(null);
        Assert.Equal(new[] { true, false }, Worn());
        outfits[0].GetComponent<Button>().OnPointerClick(null);   // taken off
        Assert.Equal(0, PlayerData.Instance.CurDressUpID);
        Assert.Equal(new[] { false, false }, Worn());
        Relaunch();
        // After the relaunch the saved outfit id is still 0.
        Assert.Equal(0, PlayerData.Instance.GetDressUpID());

        Click("BtnKnapsack");
        Click("BtnDressUp");
        // Switching to outfits and back rebuilds the prop list with the same rows.
        Click("BtnProp");
        Assert.Equal(new[] { "1", "6" }, Rows("BackPackPanel(Clone)/Imagetransform").Select(t => t.name));
    }

    [Fact]
    public void UIMgrLevelsCloseAndStackScreens()
    {
        EnterMainMenu();
        Click("BtnSetUp");
        Click("BtnShopping");           // level 2 replaces level 2
        Assert.False(Shown("SetPanel(Clone)"));
        Assert.True(Shown("ShopPanel(Clone)"));
        // Money is set directly here. Because the main menu is not reopened, TextMoney still shows
        // 0.
        PlayerData.Instance.Money = 999;
        UIMgr.Instance.OpenUI(UIType.MainUI);   // level 1: closes level 2, does not reopen itself
        PlayerLoop.Wait(1);
        Assert.False(Shown("ShopPanel(Clone)"));
        Assert.True(Shown("MainUI(Clone)"));
        Assert.Equal("0", TextOf("TextMoney"));
    }

    [Fact]
    public void NewPlayerDefaultsAndSavedCountsGrow()
    {
        EnterMainMenu();
        var p = PlayerData.Instance;
        // A new player has the first-login flag, an empty name, the default head, level 1 and no
        // money, outfit or erasers. Level 1 is saved as "1", and GetBLockID(1) and
        // IsLockChapter(2) both return true.
        Assert.True(p.BFirstLogin);
        Assert.True(string.IsNullOrEmpty(p.Name));
        Assert.Equal("morentouxaing", p.HeadID);
        Assert.Equal((1, 0, 0, 0), (p.CurLevelID, p.Money, p.CurDressUpID, p.GetPropCount(1)));
        Assert.Equal("1", SaveManager.Instance.Get(PlayerDataStr.LevelIDStr));
        Assert.True(p.GetBLockID(1));
        Assert.True(p.IsLockChapter(2));

        // Counts are saved as strings under a key followed by the id. After the relaunch, buying
        // one eraser for the saved 50 gold gives 6, AddDressUp gives 2, and both survive another
        // relaunch.
        SaveManager.Instance.Put(PlayerDataStr.PropIDStr + 1, "5");
        SaveManager.Instance.Put(PlayerDataStr.DressUpIDStr + 2, "1");
        SaveManager.Instance.Put(PlayerDataStr.MoneyStr, "50");
        p.SaveName("Tom");
        Relaunch();
        p = PlayerData.Instance;
        Assert.False(p.BFirstLogin);
        Click("BtnShopping");
        Click("Imagetransform/1");
        Click("Btn_QueDing");
        p.AddDressUp(2);
        Assert.Equal((6, 2), (p.GetPropCount(1), p.GetDressUpCount(2)));
        Relaunch();
        Assert.Equal((6, 2), (PlayerData.Instance.GetPropCount(1), PlayerData.Instance.GetDressUpCount(2)));
    }
}
