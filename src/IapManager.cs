/*
 * Drives in-app purchases through a Java activity on Android. Each public method fetches the
 * cached activity and calls a Java method of matching name, passing proxy listeners that route
 * results back into the static callbacks below. A purchase runs CreatePurchaseIntentReq, then
 * CreatePurchaseIntentReqSuccess opens the payment screen, then CreatePurchaseIntentReqBackApp
 * receives the outcome and, on success, calls ConsumeOwnedPurchase. The consume callback parses
 * the order and hands it to PlayerData. ObtainOwnedPurchases consumes orders still in the
 * purchased state, and ObtainOwnedPurchaseRecord scans past records for one unlock product; the
 * static activity reference is the only shared state.
 */
using HuaweiMobileServices.Utils;
using PriroNex;
using UnityEngine;

public class IapManager : MonoBehaviour
{
    /// <summary>
    /// Cached Java activity, filled lazily by GetActivity and reused by every call that follows.
    /// </summary>
    private static AndroidJavaObject activity;

   
    /// <summary>获取商品信息</summary>
    public static void ObtainProductInfo(int type)
    {
        Debug.LogError("obtainProductInfo");
        // After the first call GetActivity returns the cached object, so this assignment only
        // changes anything while activity is still null.
        activity = GetActivity();
        // Results arrive as a ProductInfoResult at ObtainProductInfoSuccess; failures only reach
        // OnFailureListener, which logs them.
        var onSuccessListener = new OnSuccessListener<ProductInfoResult>(ObtainProductInfoSuccess);
        var onFailureListener = new OnFailureListener();
        // The Java side receives the product type plus both proxies, in this order.
        activity.Call("obtainProductInfo", type, onSuccessListener, onFailureListener);
    }
    /// <summary>获取该消耗品已购买但尚未发货的清单（前提是购买过这商品，然后传进去难商品id）</summary>
    public static void ObtainOwnedPurchases(int type)
    {
        Debug.LogError("ObtainOwnedPurchases");
        activity = GetActivity();
        // Success goes to ObtainOwnedPurchasesSuccess, which consumes each order still in the
        // purchased state.
        var onSuccessListener = new OnSuccessListener<OwnedPurchasesResult>(ObtainOwnedPurchasesSuccess);
        var onFailureListener = new OnFailureListener();
        activity.Call("obtainOwnedPurchases", type, onSuccessListener, onFailureListener);
    }
    /// <summary>
    /// 获取消耗品已购清单（兼容性API），除此之外还获取其他类型的购买记录
    /// </summary>
    public static void ObtainOwnedPurchaseRecord(int type)
    {
        Debug.LogError("obtainOwnedPurchaseRecord");
        activity = GetActivity();
        // Records go to ObtainOwnedPurchaseRecordSuccess, which only reacts to one specific
        // product id.
        OnSuccessListener<OwnedPurchasesResult> onSuccessListener = new OnSuccessListener<OwnedPurchasesResult>(ObtainOwnedPurchaseRecordSuccess);
        var onFailureListener = new OnFailureListener();
        activity.Call("obtainOwnedPurchaseRecord", type, onSuccessListener, onFailureListener);
    }

    /// <summary> 拉起华为支付 </summary>
    /// <param name="productId">价格Id</param>
    /// <param name="type">1:购买游戏物品,两种类型只选其中一种，搜不同消耗品类型</param>
    public static void CreatePurchaseIntentReq(string productId, int type)
    {
        Debug.Log($"CreatePurchaseIntentReq productId:{productId};type:{type}");
        var onSuccessListener = new OnSuccessListener<PurchaseIntentResult>(CreatePurchaseIntentReqSuccess);
        var onFailureListener = new OnFailureListener();
        // The fifth argument is a second success listener that gets the PurchaseResultInfo once
        // the payment screen returns; the first listener only gets the intent used to open that
        // screen.
        GetActivity().Call("createPurchaseIntentReq", productId, type, onSuccessListener, onFailureListener, new OnSuccessListener<PurchaseResultInfo>(CreatePurchaseIntentReqBackApp));
    }

    public static void ConsumeOwnedPurchase(string inAppPurchaseData)
    {
        var onSuccessListener = new OnSuccessListener<ConsumeOwnedPurchaseResult>(ConsumeOwnedPurchaseSuccess);
        var onFailureListener = new OnFailureListener();
        // The raw purchase JSON string is passed back to Java as received; the consume result
        // arrives at ConsumeOwnedPurchaseSuccess.
        GetActivity().Call("ConsumeOwnedPurchase", inAppPurchaseData, onSuccessListener, onFailureListener);
    }

    public static AndroidJavaObject GetActivity()
    {
        // The first call reads the static currentActivity field of the named Java activity class;
        // later calls return the cached reference without touching Java.
        if (activity == null)
        {
            var activityClass = new AndroidJavaClass("com.hms.hms_analytic_activity.HmsAnalyticActivity");
            activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
        }
        return activity;
    }

    #region Success Action
    private static void ObtainOwnedPurchasesSuccess(OwnedPurchasesResult ownedPurchasesResult)
    {
        Debug.LogError("ObtainOwnedPurchasesSuccess ownedPurchasesResult.getReturnCode():" + ownedPurchasesResult.getReturnCode());
        // The loop bound comes from the signature list while each entry is read from the purchase
        // data list at the same index, so the two lists are taken to match in length and order.
        for (var i = 0; i < ownedPurchasesResult.getInAppSignature().Count; i++)
        {
            var inAppPurchaseData = ownedPurchasesResult.getInAppPurchaseDataList()[i];
            var orderData = JsonUtility.FromJson<InAppPurchaseData>(inAppPurchaseData);
            Debug.LogError("InAppSignature:" + inAppPurchaseData);
            // Only orders whose purchaseState equals PurchaseState.PURCHASED (0) are consumed;
            // canceled (1) and refunded (2) ones are skipped.
            if (orderData.purchaseState == PurchaseState.PURCHASED)
            {
                Debug.LogError("这条购买成功的记录");
                ConsumeOwnedPurchase(inAppPurchaseData);
            }
        }
    }

    private static void ObtainOwnedPurchaseRecordSuccess(OwnedPurchasesResult ownedPurchasesResult)
    {
        Debug.LogError("ObtainOwnedPurchaseRecordSuccess ownedPurchasesResult.getReturnCode():" + ownedPurchasesResult.getReturnCode());
        for (var i = 0; i < ownedPurchasesResult.getInAppSignature().Count; i++)
        {
            var inAppPurchaseData = ownedPurchasesResult.getInAppPurchaseDataList()[i];
            var orderData = JsonUtility.FromJson<InAppPurchaseData>(inAppPurchaseData);
            Debug.LogError("InAppSignature:" + inAppPurchaseData);
            // A matching record sets lock id 1 and broadcasts SetLockID; every other record is
            // ignored, and several matches just repeat the same unlock.
            if (orderData.productId=="Jiesuo7_.")
            {
                PlayerData.Instance.SetLockID(1);
                EventManager.Broadcast(EventType.SetLockID);
            }
        }
    }

    private static void ConsumeOwnedPurchaseSuccess(
        ConsumeOwnedPurchaseResult consumeOwnedPurchase)
    {
        Debug.Log("ConsumeOwnedPurchaseSuccess purchaseResultInfo.getReturnCode():" +
                  consumeOwnedPurchase.getReturnCode());
        Debug.Log("ConsumeOwnedPurchaseSuccess purchaseResultInfo.getDataSignature():" +
                  consumeOwnedPurchase.getDataSignature());
        Debug.Log("ConsumeOwnedPurchaseSuccess purchaseResultInfo.getConsumePurchaseData():" +
                  consumeOwnedPurchase.getConsumePurchaseData());
        // The consume result carries the order JSON again, and parsing it here is what starts
        // delivery of the product.
        InAppPurchaseData inAppPurchaseData =
            JsonUtility.FromJson<InAppPurchaseData>(consumeOwnedPurchase.getConsumePurchaseData());//发货
        // The order is added to CurInAppPurchaseDatas before the broadcast carries its productId
        // to listeners.
        PlayerData.Instance.CurInAppPurchaseDatas.Add(inAppPurchaseData);
        EventManager.Broadcast(EventType.ConsumeOwnedPurchase, inAppPurchaseData.productId);
        Debug.LogError("inAppPurchaseData.productId:" + inAppPurchaseData.productId);
        Debug.Log("Pay success, and the product has been delivered!");
    }

    private static void CreatePurchaseIntentReqBackApp(PurchaseResultInfo purchaseResultInfo)
    {
        Debug.Log("purchaseResultInfo.getReturnCode():" + purchaseResultInfo.getReturnCode());
        // Return codes other than the three handled cases fall through with only the log line
        // above.
        switch (purchaseResultInfo.getReturnCode())
        {
            case OrderStatusCode.ORDER_STATE_SUCCESS:
                Debug.Log("purchaseResultInfo.getInAppDataSignature():" + purchaseResultInfo.getInAppDataSignature());
                Debug.Log("purchaseResultInfo.getInAppPurchaseData():" + purchaseResultInfo.getInAppPurchaseData());
                var inAppPurchaseData = purchaseResultInfo.getInAppPurchaseData();
                // orderData is parsed only for the log below; consumption is given the raw JSON
                // string.
                InAppPurchaseData orderData = JsonUtility.FromJson<InAppPurchaseData>(inAppPurchaseData);
                //消耗品需要消耗掉
                ConsumeOwnedPurchase(inAppPurchaseData);
                Debug.Log("orderData:" + JsonUtility.ToJson(orderData));
                break;
            case OrderStatusCode.ORDER_PRODUCT_OWNED://这个是商品被重复购买的报错(针对非消耗品)
                Debug.Log("The user has already owned the product");
                break;
            case OrderStatusCode.ORDER_STATE_CANCEL://用戶操作取消
                Debug.Log("取消支付！！！！");
                break;
        }
    }
    #endregion

    #region Native Action

    /// <summary> 拉起华为支付回调函数 </summary>
    private static void CreatePurchaseIntentReqSuccess(PurchaseIntentResult purchaseIntentResult)
    {
        Debug.LogError("拉起支付！！！");
        // obj is the wrapped Java object; a null result or a null status ends the flow with only a
        // log line.
        if (purchaseIntentResult.obj == null)
        {
            Debug.LogError("result is null");
            return;
        }
        var status = purchaseIntentResult.getStatus();
        if (status.obj == null)
        {
            Debug.LogError("status is null");
            return;
        }
        //拉起华为支付界面
        if (status.hasResolution())
        {
            try
            {
                // Opens the payment screen; the outcome later arrives at
                // CreatePurchaseIntentReqBackApp through the listener passed in
                // CreatePurchaseIntentReq.
                status.startResolutionForResult();
            }
            catch (System.Exception e)
            {
                // The exception is written out and then rethrown, so it still propagates out of
                // the success callback.
                System.Console.WriteLine(e);
                throw;
            }
        }
        else
        {
            Debug.LogError("intent is null");
        }
    }

    /// <summary> 获取商品信息回调函数 </summary>
    private static void ObtainProductInfoSuccess(ProductInfoResult productInfoResult)
    {
        Debug.LogError("productInfoResult.getReturnCode():" + productInfoResult.getReturnCode());
        Debug.LogError("productInfoResult.getErrMsg():" + productInfoResult.getErrMsg());
        // The product list is only logged; nothing is stored or returned to callers.
        var productInfoList = productInfoResult.getProductInfoList();
        Debug.LogError("productInfoResult.Count:" + productInfoList.Count);
        for (var i = 0; i < productInfoList.Count; i++)
        {
            ProductInfo productInfo = productInfoList[i];
            Debug.LogError("productInfo.getProductId()" + productInfo.getProductId());
            Debug.LogError("productInfo.getProductName()" + productInfo.getProductName());
            Debug.LogError("productInfo.getPrice()" + productInfo.getPrice());
        }
    }

    #endregion

    #region Class

    /// <summary>
    /// Proxy for the Java failure listener interface; the exception object is only acknowledged
    /// with a log line.
    /// </summary>
    public class OnFailureListener : AndroidJavaProxy
    {
        public OnFailureListener() : base("com.huawei.hmf.tasks.OnFailureListener")
        {
        }

        public void onFailure(AndroidJavaObject exception)
        {
            Debug.LogError("onFailure");
        }
    }

    #endregion

    /// <summary>
    /// Integer states compared against InAppPurchaseData.purchaseState after JSON parsing.
    /// </summary>
    public class PurchaseState
    {
        public const int INITIALIZED = int.MinValue;
        public const int PURCHASED = 0;
        public const int CANCELED = 1;
        public const int REFUNDED = 2;
    }
}
