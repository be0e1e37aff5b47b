// The gold shop, in-app billing, the chapter map and the developer panels.
using System;
using System.IO;
using System.Linq;
using com.huawei.hms.iap;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the running game through its UI to check the gold shop, chapter unlocking, the chapter
/// and level map, and the developer test panels. Most tests start with EnterMainMenu on GameTest's
/// new data folder. Payments depend on StandInStore.Paid and StandInStore.Catalog, which are
/// static, so every test that sets them clears them in a finally block; otherwise a later test
/// would start with a paying store or extra products. The helpers find UI objects by name or path
/// and read their active state, sprite or text, so the asserts check what a player would see after
/// each click has stepped half a second of frames.
/// </summary>
public class BillingTests : GameTest
{
    /// <summary>
    /// Sends a command string to Program.Run. For example, Key(KeyCode.A) runs "key A".
    /// </summary>
    static void Key(KeyCode key) => Program.Run("key " + key);

    /// <summary>
    /// Leaves inactive children out and walks a copy of the child list in sibling order, so indexes
    /// count only rows that are shown.
    /// </summary>
    static GameObject[] Children(Transform t) => t.Cast<Transform>().Where(c => c.gameObject.activeSelf).Select(c => c.gameObject).ToArray();
    /// <summary>
    /// Chapter ids start at 1 and the grid is zero-based, so Chapter(2) is the second active child
    /// of the ChapterUI screen's Grid. It throws if fewer rows are active.
    /// </summary>
    static GameObject Chapter(int id) => Children(Screen<ChapterUI>(UIType.ChapterUI).transform.Find("Grid"))[id - 1];
    /// <summary>
    /// Uses activeInHierarchy, so a child under a hidden parent counts as hidden. A child path that
    /// does not exist throws here, so the test fails instead of reading the child as hidden.
    /// </summary>
    static bool Shows(GameObject go, string child) => go.transform.Find(child).gameObject.activeInHierarchy;
    static string SpriteOf(GameObject go) => go.GetComponent<Image>().sprite.name;
    /// <summary>
    /// Keeps inactive Grid(Clone) children so tests can check which grid is shown. KingdomTitles,
    /// by contrast, keeps only active TitlPrefab(Clone) rows.
    /// </summary>
    static GameObject[] LevelGrids() => Find("VerticalGrid").transform.Cast<Transform>().Where(t => t.name == "Grid(Clone)").Select(t => t.gameObject).ToArray();
    static GameObject[] KingdomTitles() => Children(Find("VerticalGrid").transform).Where(g => g.name == "TitlPrefab(Clone)").ToArray();

    [Fact]
    public void GoldShopListsThePayPacksCancelsUnpaidAndDeliversAPaidPackWithItsRewardsPopup()
    {
        EnterMainMenu();
        Click("BtnAddMoney");
        // Rows 1-3 are type 1, rows 4-6 type 2; row 7 (the chapter) is not shown.
        Assert.Equal(new[] { "1", "2", "3" }, Children(Find("Imagetransform_Type01").transform).Select(g => g.name));
        Assert.Equal(new[] { "4", "5", "6" }, Children(Find("Imagetransform_Type02").transform).Select(g => g.name));
        // The paths are resolved by GameObject.Find from row 3 of the shop: its price text and its
        // reward count.
        Assert.Equal("30元", TextOf("3/3/Value_Type01"));
        Assert.Equal("x5", TextOf("3/Reward/ProductNume_Type01"));

        // StandInStore.Paid is still false here. Buying row 3 must change nothing: no gold, no
        // props, no outfit and no rewards popup.
        Click("3/3");
        Assert.Equal(0, PlayerData.Instance.Money);
        Assert.Equal(0, PlayerData.Instance.GetPropCount(1));
        Assert.Equal(0, PlayerData.Instance.GetDressUpCount(1));
        Assert.Null(Find("ShowGetProp"));

        // The finally clears Paid even if the click throws, because the flag is static and would
        // otherwise leak into later tests.
        StandInStore.Paid = true;
        try { Click("3/3"); }
        finally { StandInStore.Paid = false; }
        // A paid row 3 gives 3500 gold, five each of props 1, 2 and 5, and outfit 1. The save key
        // PropIDStr+5 holds the text "5", so the count is written through SaveManager as well as
        // kept in PlayerData.
        Assert.Equal(3500, PlayerData.Instance.Money);
        Assert.Equal("3500", TextOf("TextMoney"));
        Assert.Equal(new[] { 5, 5, 5 }, new[] { 1, 2, 5 }.Select(PlayerData.Instance.GetPropCount));
        Assert.Equal("5", SaveManager.Instance.Get(PlayerDataStr.PropIDStr + 5));
        Assert.Equal(1, PlayerData.Instance.GetDressUpCount(1));
        // The popup shows the pack's name sprite and its prop count. Btn_Close must take the popup
        // out of the scene.
        Assert.Equal("name3", SpriteOf(Find("ShowGetProp/Name")));
        Assert.Equal("5", TextOf("ShowGetProp/PropNum"));
        Click("Btn_Close");
        Assert.Null(Find("ShowGetProp"));
    }

    [Fact]
    public void ChapterTwoIsBoughtThroughItsBuyPanelAndRestoredFromThePurchaseRecord()
    {
        EnterMainMenu();
        // A catalog entry with priceType 0 lets ObtainProductInfo(0) log the product name. The
        // catalog is cleared in the finally so later tests see it empty.
        StandInStore.Catalog.Add(new com.huawei.hms.iap.entity.ProductInfo { priceType = 0, productId = "Jiesuo7_.", productName = "解锁第二章", price = "18.00" });
        try { Assert.Contains("productInfo.getProductName()解锁第二章", Logged(() => IapManager.ObtainProductInfo(0))); }
        finally { StandInStore.Catalog.Clear(); }

        Click("BtnMap");
        // Pressing chapter 2's lock opens its buy panel. The first BtnBuy happens while the store
        // is unpaid, so lock id 1 still reads true and the panel stays open.
        Press(Chapter(2).transform.Find("LockGO/BtnLock").gameObject);
        Click("BtnBuy");
        Assert.True(PlayerData.Instance.GetBLockID(1));
        Assert.NotNull(Find("BuyProductPanel"));

        StandInStore.Paid = true;
        try
        {
            // A paid BtnBuy clears lock id 1 and closes the panel. Chapter 2 then shows as open
            // while chapter 3 stays locked, and the purchase takes no gold.
            Click("BtnBuy");
            Assert.False(PlayerData.Instance.GetBLockID(1));
            Assert.Null(Find("BuyProductPanel"));
            Assert.True(Shows(Chapter(2), "ImageBG"));
            Assert.False(Shows(Chapter(2), "LockGO"));
            Assert.True(Shows(Chapter(3), "LockGO"));
            Assert.Equal(0, PlayerData.Instance.Money);

            // The same store account on a new phone: the chapter comes back from the purchase record.
            Application.persistentDataPath = Path.Combine(DataPath, "newphone");
            // The new persistentDataPath starts with empty saves, so after EnterMainMenu lock id 1
            // is set again. Only ObtainOwnedPurchaseRecord(0) reads the owned purchase back and
            // clears it.
            EnterMainMenu();
            Assert.True(PlayerData.Instance.GetBLockID(1));
            IapManager.ObtainOwnedPurchaseRecord(0);
            Assert.False(PlayerData.Instance.GetBLockID(1));
        }
        finally { StandInStore.Paid = false; }
    }

    [Fact]
    public void APaymentLeftUnconsumedIsRefusedAsOwnedThenDeliveredAtTheNextSignIn()
    {
        EnterMainMenu();
        StandInStore.Paid = true;
        try
        {
            // The store takes the payment for pack 1, but the game is gone before its answer arrives.
            IapManager.GetActivity().Call("createPurchaseIntentReq", "Libao1_.", 0,
                new OnSuccessListener<PurchaseIntentResult>(r => r.getStatus().startResolutionForResult()),
                new IapManager.OnFailureListener(), new OnSuccessListener<PurchaseResultInfo>());
            // The test expects a second purchase of pack 1 to be refused: the log says "already
            // owned", no gold is given and no popup appears.
            Click("BtnAddMoney");
            var log = Logged(() => Click("1/1"));
            Assert.Contains("already owned", log);
            Assert.Equal(0, PlayerData.Instance.Money);
            Assert.Null(Find("ShowGetProp"));

            // Launch resets PlayerData and ChapterManager as a new process would. The visitor
            // sign-in is then expected to deliver the pending pack: 600 gold and two each of props
            // 1, 6 and 7.
            Launch();
            Click("VisitLoginBtn");
            Assert.Equal(600, PlayerData.Instance.Money);
            Assert.Equal(new[] { 2, 2, 2 }, new[] { 1, 6, 7 }.Select(PlayerData.Instance.GetPropCount));
        }
        finally { StandInStore.Paid = false; }
    }

    [Fact]
    public void ChaptersAreOpenOrLockedByTheTableUntilTheirLockIdIsBought()
    {
        EnterMainMenu();
        // Looks up a chapter's section row and asks ChapterManager whether it is locked. On new
        // data chapter 1 is open and chapters 2 and 3 are locked; SetLockID(1) opens chapter 2
        // only, so lock id 1 goes with chapter 2.
        bool Locked(int id) => ChapterManager.Instance.IsLockChapter(ExcelDataManager.Instance.mSectionDataSerialize.GetSectionDataData(id));
        Assert.Equal(new[] { false, true, true }, new[] { Locked(1), Locked(2), Locked(3) });
        PlayerData.Instance.SetLockID(1);
        Assert.Equal(new[] { false, false, true }, new[] { Locked(1), Locked(2), Locked(3) });
    }

    [Fact]
    public void ChapterMapShowsLockedChaptersAndEntersAnOpenLevelOnly()
    {
        EnterMainMenu();
        Click("BtnMap");
        Assert.True(Shows(Chapter(1), "ImageBG"));
        Assert.Equal("第二章 魔法城堡", Chapter(2).transform.Find("LockGO/TextName").GetComponent<Text>().text);
        // Chapter 3's lock only shows the "敬请期待" toast and opens no buy panel. Chapter 2's lock
        // opens a buy panel, which BtnClose removes.
        Press(Chapter(3).transform.Find("LockGO/BtnLock").gameObject);
        Assert.Equal("敬请期待", TextOf("TextToast"));
        Assert.Null(Find("BuyProductPanel"));
        Press(Chapter(2).transform.Find("LockGO/BtnLock").gameObject);
        Press(Find("BuyProductPanel/BtnClose"));
        Assert.Null(Find("BuyProductPanel"));

        // Pressing open chapter 1 opens the level panel. On a new save the first kingdom title is
        // lit and the second shows its _lock sprite, only the first grid is active, and only the
        // first level shows CommonSprite.
        Press(Chapter(1));
        Assert.Equal("第一章 图形森林", TextOf("TextTitle"));
        Assert.Equal(new[] { "kingdom4", "kingdom5_lock" }, KingdomTitles().Select(SpriteOf));
        var grids = LevelGrids();
        Assert.Equal(new[] { true, false }, grids.Select(g => g.activeSelf));
        var levels = Children(grids[0].transform).Where(g => g.GetComponent<LevelItem>() != null).ToArray();
        Assert.Equal(new[] { true, false, false }, levels.Select(l => Shows(l, "CommonSprite")));

        Click("Prefab(Clone)#2");      // as the start reaches the second of the same-named rows
        // After that click the screen must still be ChapterUI. Pressing the first level item then
        // switches to GameViewUI, which shows "第1关".
        PlayerLoop.Wait(2);
        Assert.Equal(UIType.ChapterUI, UIMgr.Instance.CurOneUI.mUiType);
        Press(levels[0]);
        PlayerLoop.Wait(2);
        Assert.Equal(UIType.GameViewUI, UIMgr.Instance.CurOneUI.mUiType);
        Assert.Equal("第1关", TextOf("TextLevel"));
    }

    [Fact]
    public void LevelPanelOpensOnThePlayersCurrentKingdom()
    {
        EnterMainMenu();
        // Three AddLevel calls put the player in the second kingdom. The panel then opens with
        // kingdom5 lit, the second grid active and that grid's first level marked.
        for (int i = 0; i < 3; i++) PlayerData.Instance.AddLevel();
        Click("BtnMap");
        Press(Chapter(1));
        Assert.Equal(new[] { "kingdom4", "kingdom5" }, KingdomTitles().Select(SpriteOf));
        var grids = LevelGrids();
        Assert.Equal(new[] { false, true }, grids.Select(g => g.activeSelf));
        var levels = Children(grids[1].transform).Where(g => g.GetComponent<LevelItem>() != null);
        Assert.Equal(new[] { true, false, false }, levels.Select(l => Shows(l, "CommonSprite")));

        // After BtnBack and a press on chapter 2, the asserts expect the first grid active again
        // and the second hidden.
        Press(Find("BtnBack"));
        Press(Chapter(2));
        Assert.Equal(new[] { true, false }, LevelGrids().Select(g => g.activeSelf));
    }

    [Fact]
    public void DeveloperPanelsButtonsAndKeysDoTheirWork()
    {
        EnterMainMenu();
        // The object stays inactive while its buttons and images are assigned. SetActive(true)
        // comes last, so the component's enable-time code sees every field filled.
        var go = new GameObject("TestUIOpen");
        go.SetActive(false);
        Button NewButton(string name) { var b = new GameObject(name).AddComponent<Button>(); b.transform.SetParent(go.transform); return b; }
        var panel = go.AddComponent<TestUIOpen>();
        panel.BTN = Enumerable.Range(0, 5).Select(i => NewButton("BTN" + i)).ToArray();
        panel.BTN_DJ = Enumerable.Range(0, 8).Select(i => NewButton("DJ" + i)).ToArray();
        panel.jintou = NewButton("jintou");
        panel.jintou2 = NewButton("jintou2");
        panel.BG = new GameObject("BG").AddComponent<Image>();
        panel.BG2 = new GameObject("BG2").AddComponent<Image>();
        go.SetActive(true);

        // Pressing all eight DJ buttons must leave exactly one of each of props 1-7 and outfits
        // 1-3.
        foreach (var b in panel.BTN_DJ) Press(b.gameObject);
        Assert.All(Enumerable.Range(1, 7), p => Assert.Equal(1, PlayerData.Instance.GetPropCount(p)));
        Assert.All(Enumerable.Range(1, 3), d => Assert.Equal(1, PlayerData.Instance.GetDressUpCount(d)));
        // BTN[2] leaves gold at 1000 and BTN[1] logs that amount. LogInNum then reads 7 after
        // BTN[3], 4 after BTN[4], 6 after keypad 1 and 7 after keypad 2.
        Press(panel.BTN[2].gameObject);
        Assert.Equal(1000, PlayerData.Instance.Money);
        Assert.Contains("拥有金币数->1000", Logged(() => Press(panel.BTN[1].gameObject)));
        Press(panel.BTN[3].gameObject);
        Assert.Equal(7, PlayerPrefs.GetInt("LogInNum"));
        Press(panel.BTN[4].gameObject);
        Assert.Equal(4, PlayerPrefs.GetInt("LogInNum"));
        Key(KeyCode.Keypad1);
        Assert.Equal(6, PlayerPrefs.GetInt("LogInNum"));
        Key(KeyCode.Keypad2);
        Assert.Equal(7, PlayerPrefs.GetInt("LogInNum"));
        // Alpha2 must leave DayBtn01 at 0. The default of 1 in GetInt makes the assert fail if the
        // key was deleted instead of reset.
        PlayerPrefs.SetInt("DayBtn01", 1);
        Key(KeyCode.Alpha2);
        Assert.Equal(0, PlayerPrefs.GetInt("DayBtn01", 1));
        // BTN[0] must delete LogInNum outright.
        Press(panel.BTN[0].gameObject);
        Assert.False(PlayerPrefs.HasKey("LogInNum"));

        // The arrows: the first click rewinds both, then each slides its picture out; a rewind brings both back.
        Press(panel.jintou.gameObject);
        Press(panel.jintou.gameObject);
        Press(panel.jintou2.gameObject);
        // One frame after both slides the pictures sit at x 300, and a further jintou press brings
        // both back to x 0.
        PlayerLoop.Wait(1);
        Assert.Equal(new[] { 300f, 300f }, new[] { panel.BG, panel.BG2 }.Select(i => i.transform.position.x));
        Press(panel.jintou.gameObject);
        Assert.Equal(new[] { 0f, 0f }, new[] { panel.BG, panel.BG2 }.Select(i => i.transform.position.x));
        UnityEngine.Object.Destroy(go);

        // InputTest: A cycles the outfit worn through 0-3, 1 and 3 add outfits.
        new GameObject("InputTest").AddComponent<InputTest>();
        // After A is pressed i times the outfit worn is i mod 4, so it goes 1, 2, 3 and then 0.
        for (int i = 1; i <= 4; i++)
        {
            Key(KeyCode.A);
            Assert.Equal(i % 4, PlayerData.Instance.CurDressUpID);
        }
        // Outfit counts go from 1, 1, 1 to 2, 1, 2, so Alpha1 adds outfit 1 and Alpha3 adds outfit
        // 3.
        Key(KeyCode.Alpha1);
        Key(KeyCode.Alpha3);
        Assert.Equal(new[] { 2, 1, 2 }, new[] { 1, 2, 3 }.Select(PlayerData.Instance.GetDressUpCount));

        // IapTest: product info of each type, a purchase of 0001 (not in the pay table) consumed, owned and recorded lists.
        var iap = new GameObject("IapTest");
        iap.SetActive(false);
        var test = iap.AddComponent<IapTest>();
        Button IapButton(string name) { var b = new GameObject(name).AddComponent<Button>(); b.transform.SetParent(iap.transform); return b; }
        // temp holds JSON text with productId Libao2_. Activating the object and stepping one
        // frame must log it.
        test.temp = "{\"productId\":\"Libao2_.\"}";
        (test.BtnLoadProduct, test.BtnLoadProduct1, test.BtnLoadProduct2) = (IapButton("P0"), IapButton("P1"), IapButton("P2"));
        (test.BtnAddProduct, test.BtnRecord, test.BtnGotoPay) = (IapButton("Add"), IapButton("Record"), IapButton("Pay"));
        // Adds one catalog product for each priceType 0-2, so each load button can be matched to
        // exactly one product name.
        for (int t = 0; t < 3; t++)
            StandInStore.Catalog.Add(new com.huawei.hms.iap.entity.ProductInfo { priceType = t, productId = "P" + t, productName = "Product" + t });
        StandInStore.Paid = true;
        try
        {
            Assert.Contains("\"productId\":\"Libao2_.\"", Logged(() => { iap.SetActive(true); PlayerLoop.Step(); }));
            var loads = new[] { test.BtnLoadProduct, test.BtnLoadProduct1, test.BtnLoadProduct2 }.Select(b => Logged(() => Press(b.gameObject))).ToArray();
            // The expected list is true only where o equals t. For example, for t = 1 it is false,
            // true, false: loads[1] names Product1 and neither of the other products.
            for (int t = 0; t < 3; t++)
                Assert.Equal(new[] { 0, 1, 2 }.Select(o => o == t), Enumerable.Range(0, 3).Select(o => loads[t].Contains("Product" + o)));

            // Paying for 0001, which has no pay table row, logs payDare==null, and gold stays at
            // the 1000 set earlier.
            var pay = Logged(() => Press(test.BtnGotoPay.gameObject));
            Assert.Contains("productId:0001", pay);
            Assert.Contains("payDare==null", pay);
            Assert.Equal(1000, PlayerData.Instance.Money);
            // The add button's log must not contain InAppSignature, and the record button must
            // list the 0001 purchase.
            Assert.DoesNotContain("InAppSignature", Logged(() => Press(test.BtnAddProduct.gameObject)));
            Assert.Contains("\"productId\":\"0001\"", Logged(() => Press(test.BtnRecord.gameObject)));
        }
        finally
        {
            // Both statics are reset even when an assert above fails.
            StandInStore.Paid = false;
            StandInStore.Catalog.Clear();
        }
    }
}
