/*
 * Lazily created singleton holding the player's progress. Values are read from and written to
 * SaveManager as strings, under keys from PlayerDataStr, and several keys are a prefix followed by
 * an id. Init must run first to fill the name, head, level, money and worn-outfit fields and to
 * load the purchase data. Prop and outfit counts are cached per id on first read and written back
 * on every add. Adding props, changing the worn outfit, changing the level and adding money
 * broadcast events through EventManager.
 */
using System.Collections.Generic;
using PriroNex;
using UnityEngine;

public class PlayerData
{
    private static PlayerData instance;

    /// <summary>
    /// The private constructor makes this getter the only way to obtain an instance, and the first
    /// call creates it.
    /// </summary>
    public static PlayerData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PlayerData();
            }

            return instance;
        }
    }
    //是否是第一次登录
    public bool BFirstLogin;

    //玩家名字
    public string Name;

    //玩家头像ID
    public string HeadID = "morentouxaing";

    //当前开到的关卡
    public int CurLevelID;
    public int CurDressUpID;
    private Dictionary<int, int> PropsDic = new Dictionary<int, int>();
    private Dictionary<int, int> DressUpsDic = new Dictionary<int, int>();

    private PlayerData()
    {
    }

    public int Money;

    //担吗
    public int Products;

    //用户购入的道具
    public InAppPurchaseDatas CurInAppPurchaseDatas;

    //玩家初始化
    public void Init()
    {
        IsFirstLogin();
        Name = SaveManager.Instance.Get(PlayerDataStr.PlayerName);
        GetHeadID();
        GetCurLevelID();
        GetMoney();
        GetDressUpID();
        GetInAppPurchaseDatas();
        // This runs last, after every saved field has been loaded.
        IapManager.ObtainOwnedPurchases(0);
        Debug.Log("PlayerData Init:GetCurLevelID:" + CurLevelID);
    }


    public int GetPropCount(int propid)
    {
        int count = 0;

        // The first read of an id parses its saved value and caches it. A missing or non-numeric
        // value yields 0, which is cached too. Later reads return the cached count without reading
        // the save again.
        if (!PropsDic.ContainsKey(propid))
        {
            int.TryParse(SaveManager.Instance.Get(PlayerDataStr.PropIDStr + propid), out count);
            PropsDic.Add(propid, count);
        }

        count = PropsDic[propid];


        return count;
    }

    public void GetInAppPurchaseDatas()
    {
        var jsonStr = SaveManager.Instance.Get(PlayerDataStr.InAppPurchaseDatasStr);
        var data = JsonUtility.FromJson<InAppPurchaseDatas>(jsonStr);
        // Falls back to an empty InAppPurchaseDatas when parsing yields null, so
        // CurInAppPurchaseDatas always has a value after this call.
        if (data == null)
        {
            data = new InAppPurchaseDatas();
        }

        CurInAppPurchaseDatas = data;
    }

    /// <summary>
    /// Adds to the saved total, which an uncached prop reads first through GetPropCount.
    /// </summary>
    public void AddProp(int propid, int count)
    {
        if (!PropsDic.ContainsKey(propid))
        {
            // Example: with 3 saved and the id not yet cached, AddProp(id, 2) caches 3 through
            // GetPropCount, then stores 5 and saves it as "5". A negative count subtracts, with no
            // lower bound.
            PropsDic[propid] = GetPropCount(propid) + count;
        }
        else
        {
            PropsDic[propid] += count;
        }

        SaveManager.Instance.Put(PlayerDataStr.PropIDStr + propid, PropsDic[propid].ToString());
        EventManager.Broadcast(EventType.UpdateProps);
    }

    /// <summary>
    /// Same rule as AddProp: an uncached outfit adds to its saved count.
    /// </summary>
    public void AddDressUp(int dressupid, int count = 1)
    {
        if (!DressUpsDic.ContainsKey(dressupid))
        {
            DressUpsDic[dressupid] = GetDressUpCount(dressupid) + count;
        }
        else
        {
            DressUpsDic[dressupid] += count;
        }

        // Unlike AddProp, this broadcasts no event after saving.
        SaveManager.Instance.Put(PlayerDataStr.DressUpIDStr + dressupid, DressUpsDic[dressupid].ToString());
    }

    public int GetDressUpCount(int dressid)
    {
        int count = 0;

        // Uses the same caching as GetPropCount, keyed by outfit id.
        if (!DressUpsDic.ContainsKey(dressid))
        {
            int.TryParse(SaveManager.Instance.Get(PlayerDataStr.DressUpIDStr + dressid), out count);
            DressUpsDic.Add(dressid, count);
        }

        count = DressUpsDic[dressid];

        return count;
    }

    public void SetUseMagicWand(int level)
    {
        SaveManager.Instance.Put(PlayerDataStr.MagicWandStr + level, "1");
    }

    public bool GetUseMagicWand(int level)
    {
        // Any non-empty saved value counts as used. SetUseMagicWand writes "1", and
        // DeleteUseMagicWand removes the key.
        if (!string.IsNullOrEmpty(SaveManager.Instance.Get(PlayerDataStr.MagicWandStr + level)))
        {
            return true;
        }

        return false;
    }

    public void DeleteUseMagicWand(int level)
    {
        SaveManager.Instance.Delete(PlayerDataStr.MagicWandStr + level);
    }

    public void SetLockID(int lockid)
    {
        // Stores the bool false as text, which GetBLockID reads back as not locked.
        SaveManager.Instance.Put(PlayerDataStr.LockIDStr + lockid, false.ToString());
    }

    public bool GetBLockID(int lockid)
    {
        var str = SaveManager.Instance.Get(PlayerDataStr.LockIDStr + lockid);
        // A missing key means locked. A stored value is parsed, and bool.TryParse sets false for
        // text that is not a boolean, so such a value reads as unlocked.
        bool isLock = true;
        if (!string.IsNullOrEmpty(str))
        {
            bool.TryParse(str, out isLock);
        }

        return isLock;
    }

    public int GetDressUpID()
    {
        // A missing or non-numeric value gives 0, the same id that SetDressUpID(0) uses when no
        // outfit is worn.
        int.TryParse(SaveManager.Instance.Get(PlayerDataStr.DressUpStr), out CurDressUpID);
        return CurDressUpID;
    }

    public void SetDressUpID(int id)
    {
        SaveManager.Instance.Put(PlayerDataStr.DressUpStr, id.ToString());
        CurDressUpID = id;
        // The broadcast comes after the field is updated, so UpdateDressUp listeners such as
        // BackDressUpItem read the new id.
        EventManager.Broadcast(EventType.UpdateDressUp);
    }

    //该章节是否被锁定
    public bool IsLockChapter(int chapterID)
    {
        string r = SaveManager.Instance.Get(PlayerDataStr.ChapterLock + chapterID);
        // Follows the same rule as GetBLockID, except that whitespace-only values also count as
        // locked.
        bool isLock = true;

        if (string.IsNullOrWhiteSpace(r))
        {
            isLock = true;
        }
        else
        {
            bool.TryParse(r, out isLock);
        }

        return isLock;
    }

    //通过一关,增加当前关卡
    public void AddLevel()
    {
        CurLevelID += 1;
        Debug.Log("addlevel:" + CurLevelID);
        SaveCurLevel();
    }


    //重新开始游戏，关卡重置为1
    public void ResetLevel()
    {
        CurLevelID = 1;
        Debug.Log("ResetLevel:" + CurLevelID);
        SaveCurLevel();
    }


    private void SaveCurLevel()
    {
        // The event fires before the save is written, but listeners already see the new CurLevelID
        // in memory.
        EventManager.Broadcast(EventType.LevelChange);
        SaveManager.Instance.Put(PlayerDataStr.LevelIDStr, CurLevelID.ToString());
    }

    public void SaveName(string name)
    {
        // Empty names, and a name equal to the one already held, are ignored. The Name field is
        // not changed here and keeps its value until the next Init reads the save.
        if (string.IsNullOrEmpty(name) || (Name != null && Name.Equals(name))) return;
        SaveManager.Instance.Put(PlayerDataStr.PlayerName, name);
        // Marks the first login as done in the save. BFirstLogin in memory stays true until Init
        // runs again.
        if (BFirstLogin)
        {
            SaveManager.Instance.Put(PlayerDataStr.FristLogin, false.ToString());
        }
    }

    public void AddMoney(int addmoney)
    {
        Money += addmoney;
        // Listeners receive the new total as the event argument.
        EventManager.Broadcast(EventType.UpdateMoneyText, Money);
        //修改GameData中同样类型数据
        SaveManager.Instance.Put(PlayerDataStr.MoneyStr, Money.ToString());
    }

    public void AddProduct(int addProduct)
    {
        Products += addProduct;
        SaveManager.Instance.Put(PlayerDataStr.ProductType, Products.ToString());
    }

    public void SubMoney(int subMoney)
    {
        // Example: with 10 coins, SubMoney(15) logs an error and leaves Money at 10. A successful
        // subtraction saves the new total but broadcasts no event.
        if (subMoney > Money)
        {
            Debug.LogError("当前金币小于 消耗金币 扣除失败！");
            return;
        }

        Money -= subMoney;
        //修改GameData中同样类型数据
        SaveManager.Instance.Put(PlayerDataStr.MoneyStr, Money.ToString());
    }

    //获取开到的游戏的关卡
    void GetCurLevelID()
    {
        int.TryParse(SaveManager.Instance.Get(PlayerDataStr.LevelIDStr), out CurLevelID);
        // A missing, non-numeric or zero level is replaced by 1 and saved, so levels start at 1.
        if (CurLevelID == 0)
        {
            CurLevelID = 1;
            SaveManager.Instance.Put(PlayerDataStr.LevelIDStr, CurLevelID.ToString());
        }
    }

    void GetMoney()
    {
        int.TryParse(SaveManager.Instance.Get(PlayerDataStr.MoneyStr), out Money);
    }

    void GetHeadID()
    {
        HeadID = SaveManager.Instance.Get(PlayerDataStr.HeadIDStr);
        if (string.IsNullOrEmpty(HeadID))
        {
            HeadID = "morentouxaing";
            SaveManager.Instance.Put(PlayerDataStr.HeadIDStr, HeadID);
        }
    }

    //判断是否是第一次登录
    void IsFirstLogin()
    {
        string r = SaveManager.Instance.Get(PlayerDataStr.FristLogin);
        // No saved value means this is the first login. A value that is not a boolean parses to
        // false.
        if (string.IsNullOrWhiteSpace(r))
        {
            BFirstLogin = true;
            return;
        }

        bool.TryParse(r, out BFirstLogin);
    }
}

/// <summary>
/// Save keys. Those ending in an underscore take an id suffix; for example, PropIDStr with prop 5
/// gives "PropIDStr_5".
/// </summary>
public class PlayerDataStr
{
    public const string FristLogin = "FristLogin"; //第一次登录
    public const string ChapterLock = "ChapterLock"; //章节解锁信息


    public const string PlayerName = "PlayerName"; //玩家姓名

    public const string HeadIDStr = "HeadIDStr"; //玩家头像ID


    public const string LevelIDStr = "LevelIDStr"; //关卡

    public const string PropIDStr = "PropIDStr_"; //道具

    public const string DressUpIDStr = "DressUpIDStr_"; //时装

    public const string MagicWandStr = "MagicWoundStr_"; //魔法棒

    public const string LockIDStr = "LockIDStr_"; //LOCKID存在，则表示已购买

    public const string MoneyStr = "MoneyStr"; //游戏金币数量

    public const string DressUpStr = "DressUpStr"; //当前穿戴的时装

    public const string InAppPurchaseDatasStr = "InAppPurchaseDatasStr"; //购买过的商品

    public const string ProductType = "ProductType"; //担吗
}
