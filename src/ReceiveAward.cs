/*
 * Runs a seven-day sign-in panel from two PlayerPrefs integers: LogInNum, the current login day,
 * and DayBtn01, the last day whose reward was claimed. Pressing S calls BtnTrue, which rebinds
 * every day button to DayObclick, disables them all and lets GameDay enable only today's. A click
 * records the day in DayBtn01 and pays that day's gold from the SignIn table cached in Start.
 * Every frame, Update shows one image per claimed day.
 */
using PriroNex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 领取奖励
/// </summary>
public class ReceiveAward : MonoBehaviour
{
    #region 七天登陆
    //七天登陆事件集
    public Button[] Btn_SevenDays;
    public GameObject[] Btn_SevenDays2;
    public Image[] Image_SevenDays;
    #endregion
    //道具列表
    public Dictionary<int, PropsDate> Props;
    PropsDate Propslist;
    //登陆列表
    public Dictionary<int, SignInDate> SignIn;
    SignInDate SignInlist;
    //道具ID组
    public List<int> DaoJuID;
    //道具ID
    int PropsId;

    // Start is called before the first frame update
    void Start()
    {
        // Both tables are taken from ExcelDataManager once; SignIn is later indexed by day number.
        Debug.Log("ButtonScript");
        //获取道具全部数据
        Props = ExcelDataManager.Instance.mPropsDateSerialize.DicPropsDates;
        //获取登陆全部数据
        SignIn = ExcelDataManager.Instance.mSignInDateSerialize.DicSignInDates;

    }

    // Update is called once per frame
    void Update()
    {

        #region 按键S
        // Pressing S registers the day listeners, replacing those of an earlier press, and unlocks
        // today's button.
        if (Input.GetKeyDown(KeyCode.S))
        {
           
            BtnTrue();



            for (int i = 0; i < Btn_SevenDays.Length; i++)
            {
                Debug.Log(i);
                Debug.Log(Btn_SevenDays[0].name);
                Debug.Log(Btn_SevenDays[1].name);
            }
            Debug.Log("我按下了S键");
        }
        // The M key only logs the Btn_SevenDays2 objects.
        if (Input.GetKeyDown(KeyCode.M))
        {
            for (int i= 0; i < Btn_SevenDays2.Length; i++)
            {
                Debug.Log(Btn_SevenDays2[i].name);
                Debug.Log(Btn_SevenDays2.Length);
            }
            Debug.Log(Btn_SevenDays2);
            Debug.Log("我按下了M键");
        }
        #endregion


        // DayBtn01 = n activates Image_SevenDays[0] through [n-1], so 3 shows the first three;
        // Image_SevenDays needs at least n entries. Nothing here hides images, and values outside
        // 1 to 7, including 0 for a missing key, show none.
        switch (PlayerPrefs.GetInt("DayBtn01"))
        {
            #region
            case 1:
                Image_SevenDays[0].gameObject.SetActive(true);
                break;
            case 2:
                Image_SevenDays[0].gameObject.SetActive(true);
                Image_SevenDays[1].gameObject.SetActive(true);
                break;
            case 3:
                Image_SevenDays[0].gameObject.SetActive(true);
                Image_SevenDays[1].gameObject.SetActive(true);
                Image_SevenDays[2].gameObject.SetActive(true);
                break;
            case 4:
                Image_SevenDays[0].gameObject.SetActive(true);
                Image_SevenDays[1].gameObject.SetActive(true);
                Image_SevenDays[2].gameObject.SetActive(true);
                Image_SevenDays[3].gameObject.SetActive(true);
                break;
            case 5:
                Image_SevenDays[0].gameObject.SetActive(true);
                Image_SevenDays[1].gameObject.SetActive(true);
                Image_SevenDays[2].gameObject.SetActive(true);
                Image_SevenDays[3].gameObject.SetActive(true);
                Image_SevenDays[4].gameObject.SetActive(true);
                break;
            case 6:
                Image_SevenDays[0].gameObject.SetActive(true);
                Image_SevenDays[1].gameObject.SetActive(true);
                Image_SevenDays[2].gameObject.SetActive(true);
                Image_SevenDays[3].gameObject.SetActive(true);
                Image_SevenDays[4].gameObject.SetActive(true);
                Image_SevenDays[5].gameObject.SetActive(true);
                break;
            case 7:
                Image_SevenDays[0].gameObject.SetActive(true);
                Image_SevenDays[1].gameObject.SetActive(true);
                Image_SevenDays[2].gameObject.SetActive(true);
                Image_SevenDays[3].gameObject.SetActive(true);
                Image_SevenDays[4].gameObject.SetActive(true);
                Image_SevenDays[5].gameObject.SetActive(true);
                Image_SevenDays[6].gameObject.SetActive(true);
                break;
                #endregion
        }
    }

    #region 警报
    public void BtnTrue()
    {
        for (int i = 0; i < Btn_SevenDays.Length; i++)
        {
            //遍历创建七个按钮，只能累加按钮，如果在其注册方法里调用Day，那么使用的周期就为7
            Debug.Log("xunhuan");
            Debug.Log(Btn_SevenDays.Length);

            // Clearing listeners first keeps repeated S presses from stacking handlers. Every
            // button runs the same DayObclick, which works from LogInNum rather than from the
            // button pressed.
            Btn_SevenDays[i].onClick.RemoveAllListeners();
            Btn_SevenDays[i].onClick.AddListener(() =>
            {
                Debug.Log(Btn_SevenDays.Length);
                DayObclick();
            });
            // All buttons start disabled; GameDay re-enables at most one.
            Btn_SevenDays[i].interactable = false;

        }

        GameDay();
    }

    /// <summary>
    /// 刷新七天按钮
    /// </summary>
    public void GameDay()
    {
        int Day = PlayerPrefs.GetInt("LogInNum");
        Debug.Log("Day:" + Day);
        // Day n enables Btn_SevenDays[n-1]; any other value, such as 0 when LogInNum was never
        // written or 8 and above, leaves every button disabled. Earlier days' buttons stay
        // disabled even if never claimed.
        switch (Day)
        {
            case 1:
                Debug.Log("1");
                Debug.Log("1" + Btn_SevenDays.Length);
                Btn_SevenDays[0].interactable = true;

                break;
            case 2:
                Debug.Log("2");
                Btn_SevenDays[1].interactable = true;
                break;
            case 3:
                Debug.Log("3");
                Btn_SevenDays[2].interactable = true;
                break;
            case 4:
                Debug.Log("4");
                Btn_SevenDays[3].interactable = true;
                break;
            case 5:
                Debug.Log("5");
                Btn_SevenDays[4].interactable = true;
                break;
            case 6:
                Debug.Log("6");
                Debug.Log("1" + Btn_SevenDays.Length);
                Btn_SevenDays[5].interactable = true;
                break;
            case 7:
                Debug.Log("7");
                Btn_SevenDays[6].interactable = true;
                break;
        }
    }

    #endregion

    #region 签到
    public void DayObclick()
    {
        Debug.Log("DayObclick");
        // When neither key exists, both read 0 and the method returns at once.
        int Day = PlayerPrefs.GetInt("LogInNum");
        Debug.Log("Day:" + Day);
        // DayBtn01 already at today's day: today's reward has been claimed.
        if (PlayerPrefs.GetInt("DayBtn01") == Day) return;

        // For days 1 to 7 the switch stores Day in DayBtn01, so a second click that day returns
        // early and Update marks the day. With LogInNum 3 and DayBtn01 2, DayBtn01 becomes 3,
        // SignIn[3].AwardGold is added, and images 0 to 2 show from the next frame.
        switch (Day)
        {
            case 1:
                Debug.Log("1");
                PlayerPrefs.SetInt("DayBtn01", 1);
                break;
            case 2:
                Debug.Log("2");
                PlayerPrefs.SetInt("DayBtn01", 2);
                break;
            case 3:
                Debug.Log("3");
                PlayerPrefs.SetInt("DayBtn01", 3);
                break;
            case 4:
                Debug.Log("4");
                PlayerPrefs.SetInt("DayBtn01", 4);
                break;
            case 5:
                Debug.Log("5");
                PlayerPrefs.SetInt("DayBtn01", 5);
                break;
            case 6:
                Debug.Log("6");
                PlayerPrefs.SetInt("DayBtn01", 6);
                break;
            case 7:
                Debug.Log("7");
                PlayerPrefs.SetInt("DayBtn01", 7);
                break;
        }
        // Every day's gold is given once, here; SignIn must hold the key Day or this throws.
        PlayerData.Instance.AddMoney(SignIn[Day].AwardGold);

    }

    #endregion

}
