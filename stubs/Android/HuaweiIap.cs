// Stand-in for Huawei In-App Purchases (HMS IAP) behind the game's activity: the store, its result
// entities (com.huawei.hms.iap.entity) and the Status whose resolution is the payment screen.
// The store answers unpaid: every payment is cancelled by the user, nothing is owned, nothing recorded.
// StandInStore.Paid switches it to paid. Only the tests may set it: it is internal, and visible to the
// test assembly alone.
// The catalog is empty unless a test or a run fills it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using com.huawei.hms.iap.entity;
using com.huawei.hms.support.api.client;
using java.util;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Game.Tests")]

namespace com.huawei.hms.iap
{
    public static class StandInStore
    {
        public const int ORDER_STATE_SUCCESS = 0, ORDER_STATE_CANCEL = 60000, ORDER_PRODUCT_OWNED = 60051;

        /// <summary>The products on sale; empty unless a test or a run fills it.</summary>
        public static readonly List<ProductInfo> Catalog = new List<ProductInfo>();

        static bool paid;
        /// <summary>Only tests may set this. On, a payment succeeds; each switch starts with nothing owned or recorded.</summary>
        internal static bool Paid { get => paid; set { paid = value; owned.Clear(); records.Clear(); } }

        class Purchase { public int type; public string productId, data, signature; }
        static readonly List<Purchase> owned = new List<Purchase>(), records = new List<Purchase>();

        internal static ProductInfoResult Products(int type)
        {
            var r = new ProductInfoResult();
            r.productInfoList.AddRange(Catalog.Where(p => p.priceType == type));
            return r;
        }

        /// <summary>The purchases not yet consumed, or with all the consumed ones (the record).</summary>
        internal static OwnedPurchasesResult Owned(int type, bool record)
        {
            var r = new OwnedPurchasesResult();
            foreach (var p in (record ? records : owned).Where(p => p.type == type))
            {
                r.inAppPurchaseDataList.Add(p.data);
                r.inAppSignature.Add(p.signature);
            }
            return r;
        }

        /// <summary>The payment screen: cancelled by the user unless paid.</summary>
        internal static PurchaseResultInfo Pay(string productId, int type)
        {
            if (!paid) return new PurchaseResultInfo { returnCode = ORDER_STATE_CANCEL, errMsg = "Order has been canceled" };
            if (owned.Any(p => p.productId == productId)) return new PurchaseResultInfo { returnCode = ORDER_PRODUCT_OWNED, errMsg = "Product already owned" };
            var token = Guid.NewGuid().ToString("N");
            var data = JsonSerializer.Serialize(new
            {
                orderId = "order" + (records.Count + 1), packageName = "com.hms.hms_analytic_activity", kind = type, productId,
                productName = Catalog.FirstOrDefault(p => p.productId == productId)?.productName,
                purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), purchaseState = 0, purchaseToken = token, consumptionState = 0,
            });
            var purchase = new Purchase { type = type, productId = productId, data = data, signature = Sign(data) };
            owned.Add(purchase);
            records.Add(purchase);
            return new PurchaseResultInfo { inAppPurchaseData = data, inAppDataSignature = purchase.signature };
        }

        /// <summary>Consumes an owned purchase given by its purchase data; false if it is not owned.</summary>
        internal static bool Consume(string data) => owned.RemoveAll(p => p.data == data) > 0;

        internal static string Sign(string data) => Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(data)));
    }
}

namespace com.huawei.hms.iap.entity
{
    public class Result
    {
        public int returnCode;
        public string errMsg = "success";
        public int getReturnCode() => returnCode;
        public string getErrMsg() => errMsg;
        public void setReturnCode(int returnCode) => this.returnCode = returnCode;
        public void setErrMsg(string errMsg) => this.errMsg = errMsg;
    }

    public class ProductInfo
    {
        /// <summary>0 consumable, 1 non-consumable, 2 subscription.</summary>
        public int priceType;
        public string productId, productName, price;
        public string getProductId() => productId;
        public string getProductName() => productName;
        public string getPrice() => price;
    }

    public class ProductInfoResult : Result
    {
        public readonly ArrayList productInfoList = new ArrayList();
        public ArrayList getProductInfoList() => productInfoList;
    }

    public class OwnedPurchasesResult : Result
    {
        public readonly ArrayList inAppPurchaseDataList = new ArrayList(), inAppSignature = new ArrayList();
        public ArrayList getInAppPurchaseDataList() => inAppPurchaseDataList;
        public ArrayList getInAppSignature() => inAppSignature;
    }

    public class PurchaseIntentResult : Result
    {
        public string paymentData, paymentSignature;
        public Status status;
        public string getPaymentData() => paymentData;
        public string getPaymentSignature() => paymentSignature;
        public Status getStatus() => status;
    }

    public class PurchaseResultInfo : Result
    {
        public string inAppPurchaseData, inAppDataSignature;
        public string getInAppPurchaseData() => inAppPurchaseData;
        public string getInAppDataSignature() => inAppDataSignature;
    }

    public class ConsumeOwnedPurchaseResult : Result
    {
        public string consumePurchaseData, dataSignature;
        public string getConsumePurchaseData() => consumePurchaseData;
        public void setConsumePurchaseData(string consumePurchaseData) => this.consumePurchaseData = consumePurchaseData;
        public string getDataSignature() => dataSignature;
        public void setDataSignature(string dataSignature) => this.dataSignature = dataSignature;
    }
}

namespace com.huawei.hms.support.api.client
{
    /// <summary>A result status; its resolution is the screen the user goes through (here the payment).</summary>
    public class Status
    {
        public Action resolution;
        public bool hasResolution() => resolution != null;
        public void startResolutionForResult(object activity, int requestCode) => resolution();
    }
}
