/*
 * Wraps the Java product info result, reading its return code, error message and product list
 * through Java calls.
 */
using HuaweiMobileServices.Utils;
using System.Collections.Generic;
using UnityEngine;




public class ProductInfoResult : AndroidUtils.AndroidClass<ProductInfoResult_Data>
{
    public int getReturnCode()
    {
        return Call<int>("getReturnCode");
    }

    public string getErrMsg()
    {
        return Call<string>("getErrMsg");
    }

    public List<ProductInfo> getProductInfoList()
    {
        var productInfoList = Call<AndroidJavaObject>("getProductInfoList");
        // Converts the returned Java list into a C# list of ProductInfo wrappers.
        return HuaweiMobileServices.Utils.AndroidJavaObjectExtensions.AsListIAndroidBase<ProductInfo>(productInfoList);
    }
}
