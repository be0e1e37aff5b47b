/*
 * Runs the main menu. Awake wires each button to open its panel through UIMgr, subscribes to
 * money-change events, starts the Start button's endless shake, and opens the daily sign-in panel
 * on a first login. ShowUI refills money, level labels and kingdom name from PlayerData and
 * ChapterManager each time the menu opens. Start checks the level lock, covers the screen, loads
 * the Game scene and opens the game view for the current level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Events;
using UnityEngine.PlayerIdentity;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.ResourceManagement.AsyncOperations;
using DG.Tweening;
public class MainUI : BaseView
{
    #region Handle
    [SerializeField] private Button BtnSetUp;
    [SerializeField] private Button BtnSignin;
    [SerializeField] private Button BtnShopping;
    [SerializeField] private Button BtnMap;
    [SerializeField] private Button BtnKnapsack;
    [SerializeField] private Button BtnStart;
    [SerializeField] private List<Text> TextsLevel = new List<Text>();
    [SerializeField] private Button BtnAddMoney;
    [SerializeField] private Text TextMoney;
    [SerializeField] private Text TextKindomName;
    #endregion

    [SerializeField] private SetNamePanel mSetNamePanel;

    private AsyncOperationHandle mAsync;
    private void Awake()
    {
        mSetNamePanel.gameObject.SetActive(false);
        BtnKnapsack.onClick.AddListener(OnClickBtnKnapsack);
        BtnSetUp.onClick.AddListener(OnClickBtnSetUp);
        BtnSignin.onClick.AddListener(OnClickBtnSignin);
        BtnShopping.onClick.AddListener(OnClickBtnShopping);
        BtnMap.onClick.AddListener(OnClickBtnMap);
        BtnStart.onClick.AddListener(OnClickBtnStart);
        BtnAddMoney.onClick.AddListener(OnClickBtnAddMoney);
        // Removed again in OnDestroy, so the event manager does not keep calling into this view
        // after it is destroyed.
        EventManager.AddListener(EventType.UpdateMoneyText, UpdateMoneyText);

        OnAnimition(true);
        if (CheckLastLogIn.Instance.FirstLogIn)
        {
            UIMgr.Instance.OpenUI(UIType.SignInPanel);
        }
        
    }

 

    public void Update()
    {
        //快放抖动
        if (Input.GetKeyDown(KeyCode.Keypad7))
        {


            Debug.Log("我按下了7键");
            // This short four-loop shake runs on top of the endless shake that Awake starts on the
            // same transform.
            BtnStart.transform.DOShakeScale(0.5f, 0.15f, 2, 20f).SetLoops(4,LoopType.Yoyo).SetEase(Ease.Flash, 3f, 0f);

        }
       
    }
    
    /// <summary>
    /// true starts an endless yoyo shake on the Start button (loops -1). false kills every tween on
    /// its transform and resets the scale to one, because a killed shake leaves whatever scale it
    /// had reached.
    /// </summary>
    public void OnAnimition(bool play)
    {

        if (play)
        {
            BtnStart.transform.DOShakeScale(6f, 0.15f, 2, 20f).SetLoops(-1,LoopType.Yoyo).SetEase(Ease.Flash, 3f, 0f);
        }
        else
        {
            
                BtnStart.transform.DOKill();
                BtnStart.transform.localScale = Vector3.one ;
           

           
        }
        

    }

    private void OnDestroy()
    {
        EventManager.RemoveListener(EventType.UpdateMoneyText, UpdateMoneyText);
    }

    private void UpdateMoneyText(object obj)
    {
        // Only an int payload updates the label; any other type is ignored.
        if (obj is int count)
        {
            TextMoney.text = count.ToString();
        }
    }

    public override void ShowUI(OpenUIMsgType msg, object param, Action enterAction)
    {
        gameObject.SetActive(true);
        if (enterAction != null)
            enterAction();

        TextMoney.text = PlayerData.Instance.Money.ToString();

        Debug.Log("拥有金币数->" + PlayerData.Instance.Money);

        for (int i = 0; i < TextsLevel.Count; i++)
        {
            // Labels show consecutive levels starting one below the current one. Example: with
            // CurLevelID 5 and three texts they read 4, 5, 6.
            TextsLevel[i].text = (PlayerData.Instance.CurLevelID - 1 + i).ToString();
        }

        TextKindomName.text = ChapterManager.Instance.GetCurKingdomName();
    }

    public override void CloseUI()
    {
        gameObject.SetActive(false);
    }

    private void OnClickBtnAddMoney()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        UIMgr.Instance.OpenUI(UIType.GoldShopPanel);
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    private void OnClickBtnStart()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        Debug.Log("进入游戏");
        // A locked current level returns before the curtain or any load starts.
        if (GenrateWindowManager.IsLockLevel(PlayerData.Instance.CurLevelID)) return;
        CutTo.instance.Curtain();
        StartCoroutine(UpdateLoadScene());
    }

    private IEnumerator UpdateLoadScene()
    {
        // Waits one second after the curtain call before stopping the transition and starting the
        // Single-mode Game scene load. The game view opens, with the level id as its parameter,
        // only after that load completes.
        yield return new WaitForSeconds(1);
        CutTo.instance.Stop_CutTo();
        mAsync = Addressables.LoadSceneAsync("Assets/Scenes/Game", LoadSceneMode.Single, true);
        while (!mAsync.IsDone)
        {
            yield return null;
        }
        AudioManager.Instance.PlayAudio(268);

        UIMgr.Instance.OpenUI(UIType.GameViewUI, OpenUIMsgType.None, PlayerData.Instance.CurLevelID);
        Debug.Log("加载完成");
        CutTo.instance.Start_CutTo();
    }

    /// <summary>
    /// 打开商店
    /// </summary>
    private void OnClickBtnShopping()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        UIMgr.Instance.OpenUI(UIType.ShopPanel);
    }

    /// <summary>
    /// 每日签到
    /// </summary>
    private void OnClickBtnSignin()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        UIMgr.Instance.OpenUI(UIType.SignInPanel);
    }

    /// <summary>
    /// 打开设置
    /// </summary>
    private void OnClickBtnSetUp()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        UIMgr.Instance.OpenUI(UIType.SetPanel);
    }

    /// <summary>
    /// 打开地图
    /// </summary>
    private void OnClickBtnMap()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        UIMgr.Instance.OpenUI(UIType.ChapterUI); //打开地图UI
    }

    /// <summary>
    /// 打开背包
    /// </summary>
    private void OnClickBtnKnapsack()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        UIMgr.Instance.OpenUI(UIType.BackPackPanel);
    }
}
