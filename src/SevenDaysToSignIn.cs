/*
 * Runs the seven-day sign-in reward panel from the SignIn table and a few PlayerPrefs keys.
 * LogInNum is the current day of the streak, DayBtn01 is 1 once today's reward is claimed, and
 * LastLogIn holds the last visit date as digits. ShowUI picks the seven-day view or the everyday
 * view, builds the reward rows and lays cover images over days already claimed. Signin pays out
 * today's reward through PlayerData, marks the day as claimed and briefly shows the reward icon.
 * CheckLastLogIn reports how the stored date relates to today.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using PriroNex;

public class SevenDaysToSignIn : BaseView
{
    public Dictionary<int, PropsDate> Props;

    private PropsDate Propslist;

    public Dictionary<int, SignInDate> SignIn;
    private SignInDate SignInlist;

    public List<Button> strList = new List<Button>();

    public Button Btn_CloseSeven;

    public Button Btn_LingQu;

    public Sprite DangTian;
    public Sprite Seventh_DangTian;

    public Button Btn_CloseEvery;

    public GameObject SevenDays;
    public GameObject EveryDays;

    public Transform Imagetransform;

    public GameObject Product;
    public Image DiQiTian_Image;


    public Image[] Zhe;

    public GameObject ShowProp;

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("签到Start");

        Debug.Log("今日SevenDaysToSignIn" );
        Btn_CloseSeven.onClick.AddListener(() => {
            CloseUI();
        });


        Btn_LingQu.onClick.AddListener(() =>
        {
            Signin();

        });

        Btn_CloseEvery.onClick.AddListener(() => {
            CloseUI();
        });

        Product.SetActive(false);
    }
    /// <summary>
    /// 此方法实现判断上次登录时间是不是在昨天
    /// </summary>
    /// <returns></returns>
    public int CheckLastLogIn()
    {
        // The date is stored as eight digits, year then month then day; an empty or absent value
        // makes the method return -1.
        string lastlog = PlayerPrefs.GetString("LastLogIn", "");
        Debug.Log("判断上次登陆的时间信息:01:" + lastlog);
            int year ;
            int month ;
            int day ;

            int Type ;


            if (lastlog.CompareTo("")==0)
            {
                Debug.Log("判断上次登陆的时间信息:02");
                Type = -1;
            }
            else
            {
                // Remove(4) keeps the first four characters, Remove(0, 4).Remove(2) the next two,
                // and Remove(0, 6) the rest, so the digits split 4, 2, 2.
                year = int.Parse(lastlog.Remove(4));
                month = int.Parse(lastlog.Remove(0, 4).Remove(2));
                day = int.Parse(lastlog.Remove(0, 6));
                System.DateTime lastLogInTime = new System.DateTime(year, month, day);
                System.DateTime now = System.DateTime.Now;
                // now carries the time of day while lastLogInTime sits at midnight, and Days
                // truncates. A visit at 15:00 the next day is 1 day 15 hours, so Days is 1 and the
                // result is 1. The same day gives 0, and two or more days later, or a future date,
                // gives -1.
                if ((now - lastLogInTime).Days == 1)
                {
                    Type = 1;
                }
                else if((now - lastLogInTime).Days == 0)
                {
                    Type = 0;
                }
                else
                {
                Type = -1;
                }
            }


            return Type;

    }
    /// <summary>
    /// 关闭当前页面
    /// </summary>
    private void CloseUI()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 生成“连续签到”奖励列表
    /// </summary>
    public void ProductList()
    {
        Debug.Log("ProductList");
        // Builds only while the container holds exactly one child and the table is non-empty; once
        // rows are added the child count exceeds one and later calls build nothing.
        if (Imagetransform.childCount == 1 && SignIn.Count > 0)
        {
            // Runs from id 1 to Count - 1, so the last table entry gets no row; with eight
            // entries, days 1 to 7 are built.
            for (int i = 0; i < SignIn.Count - 1; i++)
            {
                int id = SignIn[i + 1].Id;
                SignInDate data = ExcelDataManager.Instance.mSignInDateSerialize.GetSignInDateData(id);
                
                    GameObject GO = GameObject.Instantiate(Product, Imagetransform);
                    ResourceMgr.Instance.LoadSprite(data.PropsIconResourceID, (sp =>
                    {
                        // PropsID 99 marks a gold-only reward, so the row shows the gold amount
                        // instead of an item count.
                        if(SignIn[id].PropsID != 99)
                        {
                        GO.transform.GetChild(2).GetComponent<Text>().text = "X" + SignIn[id].PropsNum.ToString();
                        }else{
                        GO.transform.GetChild(2).GetComponent<Text>().text = "X" + SignIn[id].AwardGold.ToString();
                        }
                        GO.transform.GetChild(1).GetComponent<Image>().sprite = sp;
                        // Today's row gets the highlight background, with a separate sprite on day
                        // 7.
                        if (PlayerPrefs.GetInt("LogInNum") == id)
                        {
                            if (id == 7)
                            {
                                Debug.Log("第七天");
                                GO.transform.GetComponent<Image>().sprite = Seventh_DangTian;
                            }
                            else
                            {
                                GO.transform.GetComponent<Image>().sprite = DangTian;
                                Debug.Log("第七天");

                            }
                        }
                        GO.transform.GetChild(0).GetComponent<Text>().text = "第" + id.ToString() + "天";
                        // Child 1 is collected into strList, and both the row and its icon are
                        // renamed to the day id, for example "3".
                        strList.Add(GO.transform.GetChild(1).GetComponent<Button>());
                        GO.SetActive(true);
                        GO.transform.name = id.ToString();
                        GO.transform.GetChild(1).name = id.ToString();
                    })); ;


            }
        }

    }
    public override void ShowUI(OpenUIMsgType msg, object param, Action enterAction)
    {

        base.ShowUI(msg, param, enterAction);

        Debug.Log("签到ShowUI");
        if (!PlayerPrefs.HasKey("IsSeven") )
        {
            PlayerPrefs.SetInt("IsSeven", 0);

        }

        Props = ExcelDataManager.Instance.mPropsDateSerialize.DicPropsDates;

        SignIn = ExcelDataManager.Instance.mSignInDateSerialize.DicSignInDates;
        Debug.Log(PlayerPrefs.GetInt("LogInNum"));
        // Beyond day 7 the everyday view is shown and no reward rows are built.
        if (PlayerPrefs.GetInt("LogInNum") > 7)
        {
            Debug.Log("ShowUI::每天");
            EveryDays.SetActive(true);
        }
        else
        {
        Debug.Log("ShowUI::7D");
        ProductList();
            if (PlayerPrefs.GetInt("LogInNum") == 7)
            {
                Debug.Log("第七天");
                DiQiTian_Image.sprite = Seventh_DangTian;
            }
            SevenDays.SetActive(true);
        }
        // Covers mark claimed days. With LogInNum 3, an unclaimed state covers days 1 and 2 and
        // enables the claim button; a claimed state covers days 1 to 3 and disables it.
        switch (PlayerPrefs.GetInt("DayBtn01"))
        {
            case 0:
                // After day 7 the covers run out; the seven-day list is hidden then anyway.
                for (int i = 0; i < PlayerPrefs.GetInt("LogInNum") - 1 && i < Zhe.Length; i++)
                {
                    Zhe[i].gameObject.SetActive(true);
                }
                Btn_LingQu.interactable = true;
                break;
            case 1:
                for (int i = 0; i < PlayerPrefs.GetInt("LogInNum"); i++)
                {
                    Zhe[i].gameObject.SetActive(true);
                }
                Btn_LingQu.interactable = false;
                break;
            default:
                break;
        }



        int count = PlayerPrefs.GetInt("LogInNum");
        Debug.Log("今天是签到的第" + count + "天");

            // Only a claimed day past 8 switches on the cover at index count - 1 here, which needs
            // Zhe to have at least count entries.
            if (PlayerPrefs.GetInt("DayBtn01") == 1 && count > 8)
            {
                Zhe[count - 1].gameObject.SetActive(true);
            }


    }
    /// <summary>
    /// “领取” 签到奖励
    /// </summary>
    public void Signin()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        Debug.Log("DayObclick");

        int day = PlayerPrefs.GetInt("LogInNum");

        Debug.Log("Day:" + day);


        // Days 1 to 6 pay gold plus an item unless PropsID is 99, day 7 grants one dress-up item,
        // day 8 pays nothing, and any other day falls through with no payout.
        switch (day)
        {
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
                Debug.Log("签到");
                PlayerData.Instance.AddMoney(SignIn[day].AwardGold);
                Debug.Log("金币->" + PlayerData.Instance.Money);
                Debug.Log("道具->" + SignIn[day].PropsID);
                if (SignIn[day].PropsID != 99)
                {
                    Debug.Log("签到得到道具");
                    PlayerData.Instance.AddProp(SignIn[day].PropsID, SignIn[day].PropsNum);
                }
                Debug.Log("签到遮挡图");
                // The cover index is day - 1, so day 1 covers Zhe[0].
                Zhe[day - 1].gameObject.SetActive(true);
                break;
            case 7:
                Debug.Log("签到第7天");
                //自已增加一个装扮
                PlayerData.Instance.AddDressUp(SignIn[day].DressID,1);
                Zhe[day - 1].gameObject.SetActive(true);
                break;
            case 8:
                Debug.Log("8");
                break;

        }
        Debug.Log("签到结束");
        Btn_LingQu.interactable = false;

        // Stored so the next ShowUI takes the claimed branch and keeps the button disabled.
        PlayerPrefs.SetInt("DayBtn01", 1);

        ShowProp.gameObject.SetActive(true);
        // The icon is looked up by the same day, so SignIn needs an entry for every day this runs
        // with, including 8.
        ResourceMgr.Instance.LoadSprite(SignIn[day].PropsIconResourceID,(sp) =>
        {
            ShowProp.transform.GetChild(1).GetComponent<Image>().sprite = sp;
        });
        // The reward pop-up hides itself six seconds later through Move.
        StartCoroutine(Move(6f));
    }
    IEnumerator Move(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        ShowProp.gameObject.SetActive(false);
    }
}
