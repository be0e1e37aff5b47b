/*
 * Shows the reward screen after a level. It reads the level table, pays gold computed from stars
 * earned or a fixed award, grants listed props, reveals stars one at a time, and offers next level
 * or exit. ShowUI takes a RewardData with level and stars; without one, it keeps the values set in
 * Awake.
 */
using PriroNex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;


public class PassRewardPanel : BaseView
{
    [SerializeField]
    private Button BtnNextLevel;

    /// <summary>
    /// Keyed by level number; ShowUI indexes it with Level, which must exist as a key.
    /// </summary>
    public Dictionary<int, PriroNex.LevelData> Leveldata;//关卡表
    public Image prop_Image;
    public Text Prop_Num;
    public Text Gold_NumText;
    public double Gold_Num;
    public static PassRewardPanel instance;
    public int Answer;
    public int Level;

    [SerializeField]
    private GameObject DaoJu;

    [SerializeField]
    private Text LeveNum;
    public GameObject[] star;
    public Text AllGold;
    public GameViewUI gameViewUI;
    public Button ExitBtn;



    private void Awake()
    {
        // The static instance points at the most recently awakened panel.
        instance = this;

        // These defaults are used when ShowUI receives no RewardData.
        Answer = 3;
        Level = 12;

        BtnNextLevel.onClick.AddListener(OnClickBtnNextLevel);
        ExitBtn.onClick.AddListener(OnClickExitBtn);

        Leveldata = ExcelDataManager.Instance.mLevelDataSerialize.DicLevelDatas;
    }
    private void OnClickExitBtn()
    {
        CloseUI();
        Debug.Log("点击退出按钮");
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        CutTo.instance.BackMainScene();
    }



    private void OnClickBtnNextLevel()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        CloseUI();

        GenrateWindowManager.Instance.NextLevel();

    }
    private void CloseUI()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The second and third stars appear 1 and 2 seconds after ShowUI starts these coroutines,
    /// giving a staggered reveal.
    /// </summary>
    IEnumerator Star02()
    {
        yield return new WaitForSeconds(1f);
        Debug.Log("第二个xx");
        star[1].SetActive(true);
    }
    IEnumerator Star03()
    {
        
        yield return new WaitForSeconds(2f);
        star[2].SetActive(true);
    }

    public override void ShowUI(OpenUIMsgType msg, object param, Action enterAction)
    {
        base.ShowUI(msg, param, enterAction);
        // All stars are hidden first so a reopened panel does not keep the stars from its last
        // showing.
        star[0].SetActive(false);
        star[1].SetActive(false);
        star[2].SetActive(false);
        Leveldata = ExcelDataManager.Instance.mLevelDataSerialize.DicLevelDatas;


        // as returns null for any other param type, so a null or wrongly typed param keeps the
        // current Level and Answer.
        RewardData rewardData = param as RewardData;
        if (param!=null&& rewardData!=null)
        {
            Level = rewardData.level;
            Answer = rewardData.stars;
        }
        Debug.Log("基础金币关卡数" + Level);
        Debug.Log("基础金币奖励" + Leveldata[Level].AwardGold);
        Debug.Log("基础道具奖励" + Leveldata[Level].RewardsPropsID);

        //Leveldata 检查金币


        if (Leveldata[Level].AwardGold == 0)
        {
           
            // Gold scales with the share of questions answered, and the cast keeps the ratio from
            // integer division; e.g. BasicGold 10, BasicNum 5, Difficult 2, Answer 3, QuestionNum
            // 4 gives 10 + 10 × 0.75 = 17.5.
            Gold_Num = Leveldata[Level].BasicGold + Leveldata[Level].BasicNum * Leveldata[Level].Difficult * ((double)Answer / Leveldata[Level].QuestionNum);

            // The display floors and the int cast truncates, so 17.5 shows and grants 17; the two
            // agree for positive gold.
            double floorGold = Math.Floor(Gold_Num);
            Gold_NumText.text = floorGold.ToString();
            PlayerData.Instance.AddMoney((int)Gold_Num);
            Debug.Log("xxNume" + Answer);
            // An Answer outside 0 to 3 throws after the gold has already been granted.
            switch (Answer)
            {
                case 0:
                    star[0].SetActive(false);
                    star[1].SetActive(false);
                    star[2].SetActive(false);
                    break;
                case 1:
                    star[0].SetActive(true);
                    star[1].SetActive(false);
                    star[2].SetActive(false);
                    break;
                case 2:
                    
                    Debug.Log("2xx");
                    star[0].SetActive(true);
                    StartCoroutine(Star02());

                    star[2].SetActive(false);
                    break;
                case 3:
                    star[0].SetActive(true);
                    StartCoroutine(Star02());
                    StartCoroutine(Star03());

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        else
        {
            // A nonzero AwardGold marks a fixed-reward level: it pays exactly that amount and
            // lights all three stars whatever Answer is.
            Gold_NumText.text = Leveldata[Level].AwardGold.ToString();
            PlayerData.Instance.AddMoney(Leveldata[Level].AwardGold);
            star[0].SetActive(true);
            star[1].SetActive(true);
            star[2].SetActive(true);
            Debug.Log("特殊关卡" + Leveldata[Level].AwardGold);
        }
         //检查道具
        if (Leveldata[Level].RewardsPropsID.Count == 0)
        {
            Debug.Log("道具奖励_没有道具奖励" );
            DaoJu.SetActive(false);
        }
        else
        {
            var ID=0;
            var props = 0;
            DaoJu.SetActive(true);

            for (int i = 0; i < Leveldata[Level].RewardsPropsID.Count; i++)
            {
                Debug.Log(Leveldata[Level].RewardsPropsID[i]);
                // The granted id comes from RewardsID while the icon comes from RewardsPropsID at
                // the same index, so RewardsID and RewardsPropsNum must be at least as long as
                // RewardsPropsID.
                ID = Leveldata[Level].RewardsID[i];
                PlayerData.Instance.AddProp(ID, Leveldata[Level].RewardsPropsNum[i]);

                // Each load overwrites prop_Image, so only one icon remains: the one whose
                // callback runs last.
                ResourceMgr.Instance.LoadSprite(Leveldata[Level].RewardsPropsID[i], (Sprite sp) =>
                {
                    prop_Image.sprite = sp;
                });


            }

            // In the same way Prop_Num ends up showing the last count in the list.
            for (int i = 0; i < Leveldata[Level].RewardsPropsNum.Count; i++)
            {
                Debug.Log(Leveldata[Level].RewardsPropsNum[i]);
                Prop_Num.text = Leveldata[Level].RewardsPropsNum[i].ToString();
                props = Leveldata[Level].RewardsPropsNum[i];
            }
            Debug.Log("道具奖励" + ID);
            Debug.Log("道具奖励"+props);

        }
        // The total reads Money after this method's grants, so it includes the reward just paid.
        AllGold.text = PlayerData.Instance.Money.ToString();
        LeveNum.text = "第" + Level.ToString() + "关";

        
    }
    /// <summary>
    /// 进入一个ui界面需要的传入参数
    /// </summary>
    public class RewardData
    {
        public int stars;//星星的数量
        /// <summary>
        /// Used as the key into the level table.
        /// </summary>
        public int level ;
       
    }
}
