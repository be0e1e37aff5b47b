/*
 * Wraps the Java purchase intent result, exposing its return code, error message, payment data,
 * signature and status through Java calls.
 */
using HuaweiMobileServices.Utils;
using UnityEngine;

public class PurchaseIntentResult : AndroidUtils.AndroidClass<PurchaseIntentResult_Data>
{
    public int getReturnCode()
    {
        return Call<int>("getReturnCode");
    }

    public string getErrMsg()
    {
        return Call<string>("getErrMsg");
    }

    public string getPaymentData()
    {
        return Call<string>("getPaymentData");
    }

    public string getPaymentSignature()
    {
        return Call<string>("getPaymentSignature");
    }

    public AndroidStatus getStatus()
    {
        AndroidJavaObject androidStatusObj = Call<AndroidJavaObject>("getStatus");
        // The status object is wrapped without a null check; callers test its obj before using it.
        return new AndroidStatus {obj = androidStatusObj};
    }
}
