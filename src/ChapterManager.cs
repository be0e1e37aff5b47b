/*
 * Groups the spreadsheet-loaded level rows by chapter and keeps the player's current level row and
 * its kingdom at hand. The lazily created singleton reads both serializers from ExcelDataManager
 * in Init, files every level row under its chapter's SectionData, resolves the current level once
 * and then again on each LevelChange event. KingData gathers the rows of one kingdom: it keeps the
 * first nonzero sprite ids, the last non-empty name and the lowest level id. That lowest id
 * decides whether the kingdom is locked for the player.
 */
using PriroNex;
using System.Collections.Generic;
using UnityEngine;

public class ChapterManager
{
    /// <summary>
    /// Created on the first read of Instance, so the serializers must already be loaded on
    /// ExcelDataManager by then.
    /// </summary>
    private static ChapterManager instance;

    private LevelDataSerialize mLevelDataSerialize;
    private SectionDataSerialize mSectionDataSerialize;

    private LevelData CurLevelData;
    private KingData CurKingData;
    public static ChapterManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ChapterManager();
            }
            return instance;
        }
    }

    private Dictionary<int, SectionData> chapterIDDictionary = new Dictionary<int, SectionData>();



    private ChapterManager()
    {
        Init();
    }
    private void Init()
    {
        mSectionDataSerialize = ExcelDataManager.Instance.mSectionDataSerialize;
        mLevelDataSerialize = ExcelDataManager.Instance.mLevelDataSerialize;
        // Without level rows, Init stops before sorting and subscribing, so the chapter dictionary
        // stays empty, GetCurKindom returns 0 and GetCurKingdomName returns an empty string.
        if (mLevelDataSerialize == null)
        {
            return;
        }

        //填入KindomData
        SortLevelDatas();

        // Runs the handler once by hand so the current level is set before any LevelChange event;
        // the handler ignores its argument.
        OnLevelChange(null);
        EventManager.AddListener(EventType.LevelChange, OnLevelChange);
    }

    private void OnLevelChange(object obj)
    {
        CurLevelData = mLevelDataSerialize.GetLevelDataData(PlayerData.Instance.CurLevelID);
        // On this early return CurLevelData may now be null, but CurKingData keeps whatever the
        // previous call set.
        if (CurLevelData == null || chapterIDDictionary.Count == 0)
        {
            Debug.LogError("CurLevelData==null|| chapterIDDictionary.Count==0");
            return;
        }
        // Both indexers throw KeyNotFoundException if the chapter or kingdom id of the current
        // level row was never registered.
        CurKingData = chapterIDDictionary[CurLevelData.ChapterID].KingDatasDic[CurLevelData.KingdomID];
    }

    /// <summary>
    /// An unflagged chapter returns false straight away; a flagged one returns whatever PlayerData
    /// reports for its LockID.
    /// </summary>
    public bool IsLockChapter(SectionData data)
    {
        bool isLock = data.BLock;
        Debug.Log("IsLockChapter:" + isLock);
        if (isLock)
        {
            isLock = PlayerData.Instance.GetBLockID(data.LockID);
        }
        Debug.Log($"第{data.Id} 是否解锁：" + isLock);
        return isLock;
    }
    /// <summary>
    /// The default 999 means "any chapter". Example: with the current level in chapter 2, kingdom
    /// 3, GetCurKindom(2) and GetCurKindom() give 3, while GetCurKindom(5) gives 0, as does any
    /// call before a current level is found.
    /// </summary>
    public int GetCurKindom(int chapterid = 999)
    {
        if (CurLevelData == null)
            return 0;
        if (CurLevelData.ChapterID != chapterid && chapterid != 999)
            return 0;
        return CurLevelData.KingdomID;
    }

    public string GetCurKingdomName()
    {
        if (CurKingData == null)
            return "";
        return CurKingData.Name;
    }

    /// <summary>
    /// The first row of a chapter fetches its SectionData and keys it by sectionData.Id, but the
    /// later lookup uses item.ChapterID. The two must be equal, and a null section row fails on
    /// .Id.
    /// </summary>
    private void SortLevelDatas()
    {
        for (int i = 0; i < mLevelDataSerialize.mLevelDatas.Count; i++)
        {
            LevelData item = mLevelDataSerialize.mLevelDatas[i];
            if (!chapterIDDictionary.ContainsKey(item.ChapterID))
            {
                SectionData sectionData = mSectionDataSerialize.GetSectionDataData(item.ChapterID);
                chapterIDDictionary.Add(sectionData.Id, sectionData);
            }
            chapterIDDictionary[item.ChapterID].AddLevelData(item);
        }
    }
}
public class KingData
{
    public int Kingdomid;
    public string Name;
    public int ChapterID;
    public int levelCount;
    public List<LevelData> LevelDatas = new List<LevelData>();
    public int SpriteID;
    public int LockSpriteID;
    /// <summary>
    /// Starts at 9999 so the first added row always lowers it; a kingdom built with no rows reads
    /// as locked while CurLevelID is below 9999.
    /// </summary>
    public int minLevelID = 9999;

    public KingData(int kingdomid, int chapterID)
    {
        Kingdomid = kingdomid;
        ChapterID = chapterID;
    }

    /// <summary>
    /// Example: rows with ids 12, 10 and 11 leave minLevelID at 10 and levelCount at 3, and the
    /// sprite ids come from the first row that has them nonzero.
    /// </summary>
    public void AddLevelDatas(LevelData data)
    {
        LevelDatas.Add(data);
        levelCount++;
        if (SpriteID == 0)
        {
            SpriteID = data.KindomSprite;
        }
        if (LockSpriteID == 0)
        {
            LockSpriteID = data.KindomLockSprite;
        }
        if (!string.IsNullOrEmpty(data.KingdomName))
        {
            Name = data.KingdomName;
        }
        if(minLevelID > data.Id)
        {
            minLevelID = data.Id;
        }
    }

    /// <summary>
    /// Locked while the player's current level is below the kingdom's first level; with minLevelID
    /// 10, level 9 is locked and level 10 is not.
    /// </summary>
    public bool IsLockKingdom()
    {
        return PlayerData.Instance.CurLevelID < minLevelID;
    }

    /// <summary>
    /// This overload takes the list as given: SpriteID, LockSpriteID, ChapterID and Name stay at
    /// their defaults and minLevelID stays 9999.
    /// </summary>
    public KingData(int kingdomid, List<LevelData> list)
    {
        Kingdomid = kingdomid;
        LevelDatas = list;
        levelCount = LevelDatas.Count;

    }
}
