/*
 * Supplies the Java class name of the owned purchases result entity.
 */
using HuaweiMobileServices.Utils;



public class OwnedPurchasesResult_Data : AndroidUtils.IHmsBaseClass
{
    public string name { get => "com.huawei.hms.iap.entity.OwnedPurchasesResult"; }
}
