/*
 * Proxies the Java success listener interface and hands each result, wrapped in a new T, to the
 * stored callback.
 */
using HuaweiMobileServices.Utils;
using System;
using UnityEngine;

public class OnSuccessListener<T> : AndroidUtils.AndroidListener<SuccessListenerData> where T: AndroidUtils.IAndroidBase ,new()
{
    public Action<T> SuccessAction;
    public OnSuccessListener(){}

    public OnSuccessListener(Action<T> successAction)
    {
        SuccessAction = successAction;
    }
    
    public void onSuccess(AndroidJavaObject result)
    {
        Debug.LogError("onSuccess");
        // new T() relies on T's parameterless constructor; if SuccessAction is null the result is
        // dropped.
        T t = new T();//反射获取对象
        t.obj = result;
        SuccessAction?.Invoke(t);
    }
}
