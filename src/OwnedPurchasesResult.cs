/*
 * Reads an owned-purchases result from the Java object it wraps: each getter calls the Java method
 * of the same name, and both Java lists come back converted to C# string lists.
 */
using HuaweiMobileServices.Utils;
using System.Collections.Generic;
using UnityEngine;



public class OwnedPurchasesResult : AndroidUtils.AndroidClass<OwnedPurchasesResult_Data>
{
    public int getReturnCode()
    {
        return Call<int>("getReturnCode");
    }

    public List<string> getInAppPurchaseDataList()
    {
        return Call<AndroidJavaObject>("getInAppPurchaseDataList").AsStringList();
    }

    public List<string> getInAppSignature()
    {
        return Call<AndroidJavaObject>("getInAppSignature").AsStringList();
    }
}
