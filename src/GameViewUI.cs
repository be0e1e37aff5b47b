/*
 * In-game HUD that shows money, the level label and a row of prop buttons. ShowUI with an int
 * level id fills both texts, builds the prop items once and starts GenrateWindowManager for that
 * level. Later changes arrive as UpdateMoneyText, UpdateLevelText and UpdateProps events. These
 * are registered in Awake and removed in OnDestroy, so they keep updating the view while it is
 * hidden.
 */
using PriroNex;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameViewUI : BaseView
{
    [SerializeField]
    private Text TextMoney;
    [SerializeField]
    public Text TextLevel;
    [SerializeField]
    private Button BtnSetup;
    [SerializeField]
    private Button BtnAddMoney;
    [SerializeField]
    private Transform ItemGrid;
    [SerializeField]
    private GameObject PrefabItem;

    private List<PropItem> Items = new List<PropItem>();
    private int curLevel = 0;
    private void Awake()
    {
        PrefabItem.SetActive(false);
        BtnAddMoney.onClick.AddListener(OnClickBtnAddMoney);
        BtnSetup.onClick.AddListener(OnClickBtnSetup);
        EventManager.AddListener(EventType.UpdateProps, UpdateProps);
        EventManager.AddListener(EventType.UpdateLevelText, UpdateLevelText);
        EventManager.AddListener(EventType.UpdateMoneyText, UpdateMoneyText);

    }
    private void UpdateMoneyText(object obj)
    {
        // Payloads that are not int are ignored, so the text keeps its previous value.
        if (obj is int money)
        {
            Debug.Log("jinbi");
            TextMoney.text = money.ToString();
        }
    }

    private void UpdateLevelText(object obj)
    {
        if (obj is int level)
        {
            Debug.Log("dengji");
            // curLevel is overwritten here too, so the label always shows the last event's level
            // rather than the one passed to ShowUI.
            curLevel = level;
            TextLevel.text = string.Format("第{0}关", curLevel);
        }
    }

    private void OnDestroy()
    {
        EventManager.RemoveListener(EventType.UpdateProps, UpdateProps);
        EventManager.RemoveListener(EventType.UpdateLevelText, UpdateLevelText);
        EventManager.RemoveListener(EventType.UpdateMoneyText, UpdateMoneyText);
    }
    private void UpdateProps(object obj)
    {
        UpdateUI();
    }
    public override void ShowUI(OpenUIMsgType msg, object param, Action enterAction)
    {
        Debug.Log("进图游戏");
        gameObject.SetActive(true);
        // enterAction runs before param is checked, so it fires even when no level id is given.
        enterAction?.Invoke();
        // With a non-int param the view is only activated; texts, props and the level setup are
        // left untouched.
        if (param is int levelid)
        {
            curLevel = levelid;
            Debug.Log("现在是第" + levelid + "关");
            TextLevel.text = string.Format("第{0}关", curLevel);
            TextMoney.text = PlayerData.Instance.Money.ToString();
            InitItems();
            GenrateWindowManager.Instance.Init(curLevel);
        }

    }

    /// <summary>
    /// Each PropItem re-reads its count from PlayerData; no items are created or removed here.
    /// </summary>
    private void UpdateUI()
    {
        for (int i = 0; i < Items.Count; i++)
        {
            Items[i].UpdateUI();
        }
    }

    public override void CloseUI()
    {
        gameObject.SetActive(false);
    }

    private void InitItems()
    {
        // Items are only built while ItemGrid has exactly one child. After the first build the
        // child count exceeds one, so later ShowUI calls reuse the existing Items list.
        if (ItemGrid.childCount == 1)
        {
            List<PropsDate> props = ExcelDataManager.Instance.mPropsDateSerialize.mPropsDates;
            for (int i = 0; i < props.Count; i++)
            {
                GameObject item = Instantiate(PrefabItem, ItemGrid);
                item.SetActive(true);
                item.GetComponent<PropItem>().Init(props[i]);
                Items.Add(item.GetComponent<PropItem>());
            }
        }
    }

    private void OnClickBtnSetup()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        UIMgr.Instance.OpenUI(UIType.PausePanel);

    }

    private void OnClickBtnAddMoney()
    {
        AudioManager.Instance.PlayAudio(SoundIndex.System_Click);
        UIMgr.Instance.OpenUI(UIType.GoldShopPanel);
    }
}
