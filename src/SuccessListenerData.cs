/*
 * Names the Java success listener interface that OnSuccessListener proxies, plus a build name
 * string.
 */
using HuaweiMobileServices.Utils;


public class SuccessListenerData : AndroidUtils.IAndroidBaseListener
{
    public string name { get => "com.huawei.hmf.tasks.OnSuccessListener"; }
    public string buildName { get => "BuildAdListener"; }
}
