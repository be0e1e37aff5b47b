/*
 * Checks the helper layer beneath the screens. It drives the toast, loading, mask, notice and name
 * panels through a running game, and it tests the Util parsers and colours, BezierCurve paths,
 * EventManager, the data tables, saved preferences and the Android broadcast receiver bridge
 * directly. The UI test signs in by hand with Program.Click and its own waits, so it can read the
 * sign-in status panel before that panel's half second runs out. The data-table test finds each
 * table's row list and lookup method by reflection on naming patterns, so a new table or a renamed
 * field changes what it checks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test gets GameTest's own data folder and a reset PlayerLoop. The Util, Bezier and
/// EventManager tests never launch the game.
/// </summary>
public class HelperTests : GameTest
{
    [Fact]
    public void ToastLoadingMaskNoticeAndNamePanelsShowThroughTheGame()
    {
        Launch();
        PlayerPrefs.SetInt("Toggle_agreement", 1);
        Launch();
        // Calls Program.Click without the half-second wait, so the visitor name and default head
        // can be read before a further 0.5 s removes the panel.
        Program.Click("VisitLoginBtn");
        Assert.Equal("一只小绵羊", TextOf("mLoginStatusPanel/TextName"));
        Assert.Equal("morentouxaing", Find("mLoginStatusPanel/ImageHead").GetComponent<Image>().sprite.name);
        PlayerLoop.Wait(0.5f);
        Assert.Null(Find("mLoginStatusPanel"));
        Click("StartBtn");
        PlayerLoop.Wait(3);

        // Two toasts are sent, the second with a number instead of text. The asserts expect the
        // text one to be shown and the toast to be gone 2.2 s later.
        EventManager.Broadcast(EventType.ShowTextContent, "错误的音效类型：9");
        EventManager.Broadcast(EventType.ShowTextContent, 9);
        PlayerLoop.Wait(0.5f);
        Assert.Equal("错误的音效类型：9", TextOf("ToastImage/TextToast"));
        PlayerLoop.Wait(2.2f);
        Assert.Null(Find("ToastImage"));

        // Loading and mask each open and close by their own calls, independently of each other.
        UIMgr.Instance.ShowLoading("加载中");
        UIMgr.Instance.ShowMask();
        Assert.Equal("加载中", TextOf("LoadingGO/TextLoading"));
        Assert.NotNull(Find("MaskGO"));
        UIMgr.Instance.CloseLoading();
        UIMgr.Instance.CloseMask();
        Assert.Null(Find("LoadingGO"));
        Assert.Null(Find("MaskGO"));

        // Searches inactive children too, because the panel starts hidden. Confirming once must
        // run the callback once and hide the panel.
        var notice = UIMgr.Instance.GetComponentInChildren<NoticePanel>(true);
        int confirmed = 0;
        notice.ShowUI(new NoticePanelData("请稍后再试", 1, () => confirmed++));
        Assert.Equal("请稍后再试", TextOf("NoticePanel/TextContent"));
        Click("BtnConfig");
        Assert.Equal(1, confirmed);
        Assert.Null(Find("NoticePanel"));
        // A payload that is not NoticePanelData leaves the panel hidden. Forcing it active and
        // pressing BtnConfig must then not run the earlier callback again, so confirmed stays 1.
        notice.ShowUI("not notice data");
        Assert.Null(Find("NoticePanel"));
        notice.gameObject.SetActive(true);
        Click("BtnConfig");
        Assert.Equal(1, confirmed);

        // The name panel fills its input from PlayerData.Name and shows the default head, and
        // BtnGo closes it.
        var setName = Screen<MainUI>(UIType.MainUI).GetComponentInChildren<SetNamePanel>(true);
        PlayerData.Instance.Name = "小明";
        setName.Show();
        Assert.Equal("小明", Find("mSetNamePanel/InputFieldName").GetComponent<InputField>().text);
        Assert.Equal("morentouxaing", Find("mSetNamePanel/ImageHead").GetComponent<Image>().sprite.name);
        Click("BtnGo");
        Assert.Null(Find("mSetNamePanel"));
    }

    [Fact]
    public void UtilParsesListsVectorsAndColoursAndBezierCurvesPassTheirPoints()
    {
        // Lists are split on '|'. An empty or null string gives an empty list, while an empty
        // middle piece throws FormatException for ints but stays "" for strings.
        Assert.Equal(new List<int> { 3, 5, 8 }, Util.SplitStr2IntList("3|5|8"));
        Assert.Empty(Util.SplitStr2IntList(""));
        Assert.Empty(Util.SplitStr2IntList(null));
        Assert.Throws<System.FormatException>(() => Util.SplitStr2IntList("3||8"));
        Assert.Equal(new List<string> { "a", "", "b" }, Util.SplitStr2StringList("a||b"));
        Assert.Empty(Util.SplitStr2StringList(null));
        // Vectors are split on ';' and need three parts. "1;2" gives Vector3.zero, and the same
        // happens to "4;5" inside a list.
        Assert.Equal(new Vector3(1, 2.5f, -3), Util.Str2V3("1;2.5;-3"));
        Assert.Equal(Vector3.zero, Util.Str2V3("1;2"));
        Assert.Equal(new List<Vector3> { new Vector3(1, 2, 3), Vector3.zero }, Util.Str2List_V3("1;2;3|4;5"));
        Assert.Empty(Util.Str2List_V3(""));
        // Rounds each axis to the nearest integer: -2.4 to -2, 0.3 to 0 and 4.6 to 5.
        Assert.Equal(new Vector3(-2, 0, 5), new Vector3(-2.4f, 0.3f, 4.6f).ToIntV3());

        // Colour types 0-6 map to these seven colours; any other type, such as 9, gives white.
        Color[] colours = { Color.white, Color.red, Color.yellow, Color.blue, Color.green, new Color(127 / 255f, 0, 127 / 255f), new Color(1, 192 / 255f, 203 / 255f) };
        for (int i = 0; i < colours.Length; i++)
            Assert.Equal(colours[i], Util.GetColorByColorType(i));
        Assert.Equal(Color.white, Util.GetColorByColorType(9));
        // A seeded Random.Source makes the draws repeatable. 200 random colours that exclude type
        // 3 must hit the six other colours and never blue.
        UnityEngine.Random.Source = new System.Random(7);
        var others = new HashSet<Color>();
        for (int i = 0; i < 200; i++) others.Add(Util.GetRandomColorByColorType(3));
        Assert.Equal(6, others.Count);
        Assert.DoesNotContain(Color.blue, others);

        Vector3 a = Vector3.zero, b = new Vector3(2, 4, 0), c = new Vector3(4, 0, 0);
        // The three-point path has 11 samples. path[5] is the t = 0.5 point: 0.25a + 0.5b + 0.25c
        // = (2, 2, 0).
        var path = Util.DoMoveBezierPath(new List<Vector3> { a, b, c });
        Assert.Equal(11, path.Count);
        Assert.Equal(new Vector3(2, 2, 0), path[5]);
        Assert.Equal(path, BezierCurve.GetBezierPath(new List<Vector3> { a, b, c }));
        // Two points are too few, and both path builders return null.
        Assert.Null(Util.DoMoveBezierPath(new List<Vector3> { a, c }));
        Assert.Null(BezierCurve.GetBezierPath(new List<Vector3> { a, c }));
        // The cubic at t = 0.5 is (a + 3p1 + 3p2 + c) / 8 = (16, 12) / 8 = (2, 1.5, 0).
        Assert.Equal(new Vector3(2, 1.5f, 0), BezierCurve.GetThirdOrder(a, new Vector3(0, 2, 0), new Vector3(4, 2, 0), c, 0.5f));
        // Both curves are symmetric, so at t = 0.5 the quadratic's derivative is c - a = (4, 0).
        // The expected Vector3.right shows the tangent is normalised.
        Assert.Equal(Vector3.right, BezierCurve.BezierTangent(0.5f, a, b, c));
        Assert.Equal(Vector3.right, BezierCurve.BezierTangent(0.5f, a, new Vector3(0, 2, 0), new Vector3(4, 2, 0), c));
        // All control points lie on the x axis, so the curve is the segment from 0 to 4 and its
        // length is 4 to three decimal places.
        Assert.Equal(4, new BezierCurve().BezierLength(a, new Vector3(1, 0, 0), new Vector3(3, 0, 0), c), 3);
        // With 4 passed, curve[4] is the end point. The tangents start straight up and end
        // pointing right, and the first normal points right.
        var curve = BezierCurve.GetBezierPathBy2Point(a, new Vector3(10, 4, 0), 4, 0.5f);
        Assert.Equal(a, curve[0]);
        Assert.Equal(new Vector3(10, 4, 0), curve[4]);
        var tangents = BezierCurve.GetTangentPathBy2Point(a, new Vector3(10, 4, 0), 4, 0.5f);
        Assert.Equal(Vector3.up, tangents[0]);
        Assert.Equal(Vector3.right, tangents[4]);
        Assert.Equal(Vector3.right, BezierCurve.CalculateNormal(curve, tangents)[0]);
    }

    [Fact]
    public void EventManagerAddsRemovesAndBroadcastsPerType()
    {
        var got = new List<object>();
        System.Action<object> listener = got.Add;
        // Broadcasting to, or removing from, a type with no listeners must do nothing.
        EventManager.Broadcast(EventType.UpdateProps, 1);
        EventManager.RemoveListener(EventType.UpdateProps, listener);
        EventManager.AddListener(EventType.UpdateProps, listener);
        // The same listener is added twice, so one broadcast records "x" twice. A broadcast on
        // another type does not reach it.
        EventManager.AddListener(EventType.UpdateProps, listener);
        EventManager.Broadcast(EventType.UpdateProps, "x");
        EventManager.Broadcast(EventType.UpdateMoneyText, 5);
        Assert.Equal(new object[] { "x", "x" }, got);
        // One RemoveListener takes off a single copy. The next broadcast has no argument and
        // passes null, which is recorded once.
        EventManager.RemoveListener(EventType.UpdateProps, listener);
        EventManager.Broadcast(EventType.UpdateProps);
        Assert.Equal(new object[] { "x", "x", null }, got);
        // Removing more copies than remain is ignored, and the listener then receives nothing.
        EventManager.RemoveListener(EventType.UpdateProps, listener);
        EventManager.RemoveListener(EventType.UpdateProps, listener);
        EventManager.Broadcast(EventType.UpdateProps, "y");
        Assert.Equal(3, got.Count);
    }

    [Fact]
    public void DataTablesFindEveryRowByIdAndNothingForAnUnknownId()
    {
        Launch();
        var tables = ExcelDataManager.Instance;
        int count = 0;
        // Treats every public ScriptableObject field of ExcelDataManager as a table. Its row list
        // is the first field whose name starts with "m", and its lookup is the first method named
        // Get...Data.
        foreach (var field in typeof(ExcelDataManager).GetFields())
        {
            var table = field.GetValue(tables);
            if (table is not ScriptableObject) continue;
            count++;
            var rows = (System.Collections.IList)System.Array.Find(table.GetType().GetFields(), f => f.Name.StartsWith("m")).GetValue(table);
            var lookup = System.Array.Find(table.GetType().GetMethods(), m => m.Name.StartsWith("Get") && m.Name.EndsWith("Data"));
            // This table is looked up by a string key, so it is only checked to give null for an
            // unknown key.
            if (table is PriroNex.ConstNumberSerialize)
            {
                Assert.Null(lookup.Invoke(table, new object[] { "NoSuchKey" }));
                continue;
            }
            // Every other table must have rows, return the same row object for each row's Id, and
            // return null for -1.
            Assert.True(rows.Count > 0, field.Name);
            foreach (var row in rows)
                Assert.Same(row, lookup.Invoke(table, new[] { row.GetType().GetField("Id").GetValue(row) }));
            Assert.Null(lookup.Invoke(table, new object[] { -1 }));
        }
        // Twelve tables are expected, so adding or removing a table field breaks this count.
        Assert.Equal(12, count);
        // UI rows must be keyed by each UIType's number and named after that UIType.
        foreach (UIType type in System.Enum.GetValues(typeof(UIType)))
            Assert.Equal(type.ToString(), tables.mUIDataSerialize.GetUIDataData((int)type).Name);
        // Pay rows are also found by store product id: Jiesuo7_. is row 7, and the unknown
        // Libao9_. gives null.
        Assert.Equal(7, tables.mPayDareSerialize.GetPayDareByHuaWeiID("Jiesuo7_.").Id);
        Assert.Null(tables.mPayDareSerialize.GetPayDareByHuaWeiID("Libao9_."));
    }

    [Fact]
    public void PlayerPrefsAndPropCountsSurviveARelaunch()
    {
        Launch();
        PlayerPrefsManager.SetInt("Level", 4);
        PlayerPrefsManager.SetString("Name", "小明");
        PlayerPrefsManager.SetFloat("Volume", 0.25f);
        // The online time is also stored under today's date in yyyy/MM/dd followed by OnlineTime,
        // which is read back after the relaunch.
        PlayerPrefsManager.SetOnlineTime(90);
        PlayerPrefs.SetInt("XiangPiCa", 4);
        var save = new GameObject("ProductDataSave").AddComponent<ProductDataSave>();
        // Each ProductDataSave is stepped one frame before it is used.
        PlayerLoop.Step();
        save.AddProductInt(1, 3);
        save.AddProductInt(7, -2);
        save.AddProductInt(8, 5);
        save.AddProduct("CaiHong", 6);

        Launch();
        Assert.Equal(4, PlayerPrefsManager.GetInt("Level"));
        Assert.Equal("小明", PlayerPrefsManager.GetString("Name"));
        Assert.Equal(0.25f, PlayerPrefsManager.GetFloat("Volume"));
        Assert.Equal(90, PlayerPrefsManager.GetOnlineTime());
        Assert.Equal(90, PlayerPrefs.GetFloat(System.DateTime.Now.ToString("yyyy/MM/dd") + "OnlineTime"));
        Assert.Equal(-1, PlayerPrefsManager.GetInt("Missing", -1));
        Assert.Equal("无", PlayerPrefsManager.GetString("Missing", "无"));
        save = new GameObject("ProductDataSave").AddComponent<ProductDataSave>();
        PlayerLoop.Step();
        // After the relaunch product 1 reads 7, the 4 set on XiangPiCa plus the 3 added. Product 2
        // reads the 6 added as CaiHong, and MoFaChui holds the -2 added to product 7, so these ids
        // and names share keys and a negative amount is kept as given.
        Assert.Equal(7, save.GetProductInt(1));
        Assert.Equal(6, save.GetProductInt(2));
        Assert.Equal(0, save.GetProductInt(3));
        Assert.Equal(-2, save.GetProduct("MoFaChui"));

        // DeleteKey removes only Level, which then reads 0. DeleteAll clears the rest, so after a
        // relaunch Name is empty and product 1 reads 0.
        PlayerPrefsManager.DeleteKey("Level");
        Assert.Equal(0, PlayerPrefsManager.GetInt("Level"));
        Assert.Equal("小明", PlayerPrefsManager.GetString("Name"));
        PlayerPrefsManager.DeleteAll();
        Launch();
        Assert.Equal("", PlayerPrefsManager.GetString("Name"));
        Assert.Equal(0, save.GetProductInt(1));
    }

    /// <summary>
    /// Records the context and intent that onReceive is handed, so the test can check how the call
    /// was wrapped.
    /// </summary>
    class Receiver : AndroidUtils.IBroadcastReceiver
    {
        public AndroidUtils.Context Context;
        public AndroidUtils.Intent Intent;
        public override void onReceive(AndroidUtils.Context context, AndroidUtils.Intent intent) { Context = context; Intent = intent; }
    }

    [Fact]
    public void BroadcastReceiverHandsJavaCallsOnAsContextAndIntent()
    {
        var receiver = new Receiver();
        // Invoking by the Java method name with two plain strings must reach onReceive with both
        // wrapped. Each wrapper's obj gives back its string through ToString.
        receiver.Invoke("onReceive", "context", "intent");
        Assert.Equal("context", receiver.Context.obj.Call<string>("ToString"));
        Assert.Equal("intent", receiver.Intent.obj.Call<string>("ToString"));
    }
}
