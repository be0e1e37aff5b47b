/*
 * Holds a purchase order parsed from JSON by JsonUtility, and turns a product id into in-game
 * rewards by looking up its row in the pay table.
 */
using PriroNex;
using System.Collections.Generic;
using UnityEngine;

//经包转换过后的常规数据
[System.Serializable]
public class InAppPurchaseData
{
    /// <summary>
    /// Field names must match the JSON keys exactly for JsonUtility to fill them; missing keys
    /// leave default values.
    /// </summary>
    public bool autoRenewing;
    public string orderId;
    public string packageName;
    public int applicationId;
    public int kind;
    public string productId;
    public string productName;
    public long purchaseTime;
    public long purchaseTimeMillis;
    public int purchaseState;
    public string developerPayload;
    public string purchaseToken;
    public int consumptionState;
    public int confirmed;
    public string currency;
    public int price;
    public string country;
    public string payOrderId;
    public string payType;
    public string sdkChannel;
}

[System.Serializable]
public class InAppPurchaseDatas
{
    public List<InAppPurchaseData> List = new List<InAppPurchaseData>();
    public void Add(InAppPurchaseData inAppPurchaseData)
    {
        Add(inAppPurchaseData.productId);
    }

    public void Add(string productId)
    {
        // A product id with no table row is logged and grants nothing.
        PayDare payDare =  ExcelDataManager.Instance.mPayDareSerialize.GetPayDareByHuaWeiID(productId);
        if (payDare == null)
        {
            Debug.LogError("payDare==null");
            return;
        }
        // Unlock products only set the lock id and broadcast; they never also grant gold, props or
        // dress-ups.
        if (payDare.LockID != 0)
        {
            PlayerData.Instance.SetLockID(payDare.LockID);
            EventManager.Broadcast(EventType.SetLockID);
            return;
        }
        PlayerData.Instance.AddMoney(payDare.PayGold);
        // RewardsPropsID and RewardsPropsNum are paired by index, so the count list must be at
        // least as long; each dress-up is granted once.
        for (var i = 0; i < payDare.RewardsPropsID.Count; i++)
        {
            PlayerData.Instance.AddProp(payDare.RewardsPropsID[i],payDare.RewardsPropsNum[i]);
        }
        for (var i = 0; i < payDare.DressIDList.Count; i++)
        {
            PlayerData.Instance.AddDressUp(payDare.DressIDList[i], 1);
        }
    }
}
