/*
 * Chapter-select view that clones one hidden ChapterItem template per section row into Grid. It
 * rebuilds the whole list each time it is shown, and again on each SetLockID event while enabled.
 * Clicking a chapter hands its SectionData to the LevelPanel, which starts hidden.
 */
using PriroNex;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ChapterUI : BaseView
{
    [SerializeField]  private Transform Grid;
    [SerializeField]  private GameObject PrefabChapterItem;
    [SerializeField] private Button BtnColse;
    [SerializeField] private LevelPanel mLevelPanel;
    private SectionDataSerialize mSectionDataSerialize;

    private List<GameObject> ListChapterItem = new List<GameObject>();
    private void Awake()
    {
        mLevelPanel.gameObject.SetActive(false);
        mSectionDataSerialize = ExcelDataManager.Instance.mSectionDataSerialize;
        // With no section data Awake returns early, so the close button is never wired and the
        // template stays active.
        if (mSectionDataSerialize == null)
        {
            return;
        }
        BtnColse.onClick.AddListener(delegate() { UIMgr.Instance.OpenUI(UIType.MainUI); });
        PrefabChapterItem.SetActive(false);
    }
    private void OnEnable()
    {
        // Subscribed only while enabled, paired with OnDisable, so a hidden view does not rebuild
        // on lock changes.
        EventManager.AddListener(EventType.SetLockID, SetLockID);
    }


    private void OnDisable()
    {
        EventManager.RemoveListener(EventType.SetLockID, SetLockID);
    }

    private void SetLockID(object obj)
    {
        UpdateUI();
    }
    public override void ShowUI(OpenUIMsgType msg, object param, Action enterAction)
    {
        base.ShowUI(msg, param, enterAction);
        UpdateUI();
    }

    /// <summary>
    /// Clears first so repeated calls never stack duplicate items.
    /// </summary>
    private void UpdateUI()
    {
        ResetUI();
        for (int i = 0; i < mSectionDataSerialize.mSectionDatas.Count; i++)
        {
            GameObject item = Instantiate(PrefabChapterItem);
            item.SetActive(true);
            // SetParent keeps the world transform by default, which changes local scale under a
            // scaled parent, hence the reset to one below.
            item.transform.SetParent(Grid);

            item.GetComponent<ChapterItem>().Init(mSectionDataSerialize.mSectionDatas[i], OnClickChapterItem);

            item.transform.localScale = Vector3.one;
            ListChapterItem.Add(item);
        }
    }
    private void ResetUI()
    {
        for (int i = 0; i < ListChapterItem.Count; i++)
        {
            // Destroy takes effect at the end of the frame, but the list is emptied at once, so
            // new items never mix with old ones.
            Destroy(ListChapterItem[i]);
        }
        ListChapterItem.Clear();
    }

    private void OnClickChapterItem(SectionData item)
    {
        mLevelPanel.Init(item);
    }
}
