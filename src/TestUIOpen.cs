/*
 * Developer panel for changing saved progress. Its handlers grant props 1 to 7 one at a time, add
 * three dress-ups, add 1000 coins, log current holdings, and overwrite or wipe the sign-in
 * PlayerPrefs keys. Update maps keypad and number keys to the same sign-in changes. Two arrow
 * buttons slide BG and BG2 with DOTween, using Show and Show2 to remember which way the next click
 * moves each one.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class TestUIOpen : BaseView
{
    public Button[] BTN;
    public Button[] BTN_DJ;
    public Button jintou;
    public Button jintou2;
    public Image BG;
    public Image BG2;
    /// <summary>
    /// Show true means BG sits at its rewound start and the next click slides it out. Both flags
    /// start false, so the first click only rewinds and sets the flag.
    /// </summary>
    bool Show = false;
    bool Show2 = false;
    public GameObject workbox;
    private void Awake()
    {
        BTN_DJ[0].onClick.AddListener(OnclickDJ001);
        BTN_DJ[1].onClick.AddListener(OnclickDJ002);
        BTN_DJ[2].onClick.AddListener(OnclickDJ003);
        BTN_DJ[3].onClick.AddListener(OnclickDJ004);
        BTN_DJ[4].onClick.AddListener(OnclickDJ005);
        BTN_DJ[5].onClick.AddListener(OnclickDJ006);
        BTN_DJ[6].onClick.AddListener(OnclickDJ007);
        BTN_DJ[7].onClick.AddListener(OnclickDJ008);
        BTN[0].onClick.AddListener(Onclick);
        BTN[1].onClick.AddListener(Onclick1);
        BTN[2].onClick.AddListener(Onclick2);
        BTN[3].onClick.AddListener(Onclick3);
        BTN[4].onClick.AddListener(Onclick4);
        jintou.onClick.AddListener(OnclickJianTou);
        jintou2.onClick.AddListener(OnclickJianTou2);
    }
    private void OnclickDJ001()
    {
        PlayerData.Instance.AddProp(1, 1);
        Debug.Log("橡皮的数量是->" + PlayerData.Instance.GetPropCount(1));
    }

    private void OnclickDJ002()
    {
        PlayerData.Instance.AddProp(2, 1);
        Debug.Log("彩虹的数量是->" + PlayerData.Instance.GetPropCount(2));
    }

    private void OnclickDJ003()
    {
        PlayerData.Instance.AddProp(3, 1);
        Debug.Log("魔杖的数量是->" + PlayerData.Instance.GetPropCount(3));
    }

    private void OnclickDJ004()
    {
        PlayerData.Instance.AddProp(4, 1);
        Debug.Log("长脖子鹿的数量是->" + PlayerData.Instance.GetPropCount(4));
    }

    private void OnclickDJ005()
    {
        PlayerData.Instance.AddProp(5, 1);
        Debug.Log("鸟人的数量是->" + PlayerData.Instance.GetPropCount(5));
    }
    private void OnclickDJ006()
    {
        PlayerData.Instance.AddProp(6, 1);
        Debug.Log("水晶球的数量是->" + PlayerData.Instance.GetPropCount(6));
    }

    private void OnclickDJ007()
    {
        PlayerData.Instance.AddProp(7, 1);
        Debug.Log("锤子的数量是->" + PlayerData.Instance.GetPropCount(7));
    }

    private void OnclickDJ008()
    {
        PlayerData.Instance.AddDressUp(1, 1);
        PlayerData.Instance.AddDressUp(2, 1);
        PlayerData.Instance.AddDressUp(3, 1);
        Debug.LogError("增加游戏装扮");
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Keypad1))
        {
            // Forces the stored sign-in day count: Keypad1 sets it to 6 and Keypad2 sets it to 7.
            PlayerPrefs.SetInt("LogInNum", 6);
            Debug.Log("签到第" + PlayerPrefs.GetInt("LogInNum") + "天");
        }

        if (Input.GetKeyDown(KeyCode.Keypad2))
        {
            PlayerPrefs.SetInt("LogInNum", 7);
            Debug.Log("签到第" + PlayerPrefs.GetInt("LogInNum") + "天");
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            PlayerPrefs.SetInt("DayBtn01", 0);
            Debug.Log("签到第" + PlayerPrefs.GetInt("LogInNum") + "天");
        }
    }
    public void Onclick()
    {
        Debug.Log("删除所有数据");
        // Removes every PlayerPrefs key, including LogInNum and ChangeAnimation.
        PlayerPrefs.DeleteAll();
    }
    public void Onclick1()
    {
        Debug.Log("拥有金币数->" + PlayerData.Instance.Money);
        Debug.Log("橡皮的数量是->" + PlayerData.Instance.GetPropCount(1));
        Debug.Log("彩虹的数量是->" + PlayerData.Instance.GetPropCount(2));
        Debug.Log("魔杖的数量是->" + PlayerData.Instance.GetPropCount(3));
        Debug.Log("长脖子鹿的数量是->" + PlayerData.Instance.GetPropCount(4));
        Debug.Log("鸟人的数量是->" + PlayerData.Instance.GetPropCount(5));
        Debug.Log("水晶球的数量是->" + PlayerData.Instance.GetPropCount(6));
        Debug.Log("锤子的数量是->" + PlayerData.Instance.GetPropCount(7));
    }
    public void Onclick2()
    {
        PlayerData.Instance.AddMoney(1000);
        Debug.Log("拥有金币数->" + PlayerData.Instance.Money);
    }

    public void Onclick3()
    {
        PlayerPrefs.SetInt("LogInNum", 7);
        Debug.Log("签到第" + PlayerPrefs.GetInt("LogInNum") + "天");
    }
    public void Onclick4()
    {
        PlayerPrefs.SetInt("LogInNum", 4);
        Debug.Log("签到第" + PlayerPrefs.GetInt("LogInNum") + "天");
    }
    public void OnclickJianTou()
    {
        if (Show == true)
        {
            // SetAutoKill(false) keeps the finished tween alive so a later DORewind can return BG
            // to where it was before the move; a killed tween would leave nothing to rewind. The
            // target 300 is a world-space x position.
            BG.transform.DOMoveX(300, 1.0f).SetAutoKill(false);
            Show = false;
        }
        else
        {
            // Setting Show2 to false first makes OnclickJianTou2 take its else branch. As a
            // result, rewinding BG always rewinds BG2 too and leaves Show2 true.
            Show2 = false;
            OnclickJianTou2();
            Debug.Log(Show2);
            BG.transform.DORewind();
            Show = true;
        }
    }
    public void OnclickJianTou2()
    {
        Debug.Log(Show2);
        if (Show2 == true)
        {
            BG2.transform.DOMoveX(300, 1.0f).SetAutoKill(false);
            Show2 = false;
        }
        else
        {
            BG2.transform.DORewind();
            Show2 = true;
        }
    }
}
