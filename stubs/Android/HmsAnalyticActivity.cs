// Stand-in for the game's Android activity com.hms.hms_analytic_activity.HmsAnalyticActivity (its Java
// side) and the Huawei account and game-archive services behind it. signIn answers with the account
// named by the setting HUAWEI_ACCOUNT (none set: the failure callback); the archive text is kept in a
// file under Application.persistentDataPath. Billing goes to the stand-in store (see HuaweiIap.cs),
// which answers unpaid. Listeners are called back at once, on the caller's thread.
using System;
using System.IO;
using com.huawei.hms.iap;
using com.huawei.hms.iap.entity;
using com.huawei.hms.support.api.client;
using UnityEngine;

namespace com.hms.hms_analytic_activity
{
    public class HmsAnalyticActivity
    {
        public static readonly HmsAnalyticActivity currentActivity = new HmsAnalyticActivity();

        // Account: success and failure are com.unity3d.StringCallBack / UnityCallBack proxies.
        public void signIn(AndroidJavaProxy success, AndroidJavaProxy failure)
        {
            var account = Environment.GetEnvironmentVariable("HUAWEI_ACCOUNT");
            if (string.IsNullOrEmpty(account)) failure.Invoke("onSuccess");
            else success.Invoke("onSuccess", account);
        }

        public void signOut(AndroidJavaProxy success, AndroidJavaProxy failure) => success.Invoke("onSuccess");

        // Game archive.
        static string ArchiveFile => Path.Combine(Application.persistentDataPath, "HuaweiArchive.txt");
        static string Archive => File.Exists(ArchiveFile) ? File.ReadAllText(ArchiveFile) : null;
        static void Keep(string text)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(ArchiveFile, text);
        }

        public void UpdateArchiveDetails(string text, AndroidJavaProxy success)
        {
            Keep(text);
            success.Invoke("onSuccess");
        }

        public void loadArchiveDetails(AndroidJavaProxy success, AndroidJavaProxy failure)
        {
            var text = Archive;
            if (text == null) failure.Invoke("onSuccess");
            else success.Invoke("onSuccess", text);
        }

        public string GetArchiveSummaryList()
        {
            Debug.Log("Archive summary: " + (Archive ?? "(no archive)"));
            return Archive;
        }

        /// <summary>Creates the archive with the text, if there is none yet.</summary>
        public void InitArchiveDetails(string text)
        {
            if (Archive == null) Keep(text);
        }

        // Billing: success is a com.huawei.hmf.tasks.OnSuccessListener, failure an OnFailureListener.
        public void obtainProductInfo(int type, AndroidJavaProxy success, AndroidJavaProxy failure) =>
            success.Invoke("onSuccess", StandInStore.Products(type));

        public void obtainOwnedPurchases(int type, AndroidJavaProxy success, AndroidJavaProxy failure) =>
            success.Invoke("onSuccess", StandInStore.Owned(type, false));

        public void obtainOwnedPurchaseRecord(int type, AndroidJavaProxy success, AndroidJavaProxy failure) =>
            success.Invoke("onSuccess", StandInStore.Owned(type, true));

        /// <summary>The payment's result goes to backApp when the status's resolution runs.</summary>
        public void createPurchaseIntentReq(string productId, int type, AndroidJavaProxy success, AndroidJavaProxy failure, AndroidJavaProxy backApp) =>
            success.Invoke("onSuccess", new PurchaseIntentResult
            {
                status = new Status { resolution = () => backApp.Invoke("onSuccess", StandInStore.Pay(productId, type)) },
            });

        /// <summary>Answers with the purchase data given, if the store holds that purchase as owned.</summary>
        public void ConsumeOwnedPurchase(string inAppPurchaseData, AndroidJavaProxy success, AndroidJavaProxy failure)
        {
            if (StandInStore.Consume(inAppPurchaseData))
                success.Invoke("onSuccess", new ConsumeOwnedPurchaseResult { consumePurchaseData = inAppPurchaseData, dataSignature = StandInStore.Sign(inAppPurchaseData) });
            else
                failure.Invoke("onFailure", new InvalidOperationException("The purchase is not owned"));
        }
    }
}
