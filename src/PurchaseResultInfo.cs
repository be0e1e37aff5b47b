/*
 * Wraps the outcome returned from the payment screen, reading the return code, error message,
 * order JSON and its signature through Java calls.
 */
using HuaweiMobileServices.Utils;


public class PurchaseResultInfo : AndroidUtils.AndroidClass<PurchaseResultInfo_Data>
{
    public int getReturnCode()
    {
        return Call<int>("getReturnCode");
    }

    public string getErrMsg()
    {
        return Call<string>("getErrMsg");
    }

    public string getInAppPurchaseData()
    {
        return Call<string>("getInAppPurchaseData");
    }

    public string getInAppDataSignature()
    {
        return Call<string>("getInAppDataSignature");
    }
}
