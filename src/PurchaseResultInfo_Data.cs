/*
 * Supplies the Java class name of the purchase result info entity.
 */
using HuaweiMobileServices.Utils;



public class PurchaseResultInfo_Data : AndroidUtils.IHmsBaseClass
{
    public string name { get => "com.huawei.hms.iap.entity.PurchaseResultInfo"; }
}
