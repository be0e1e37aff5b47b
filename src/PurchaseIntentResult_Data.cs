/*
 * Supplies the Java class name of the purchase intent result entity.
 */
using HuaweiMobileServices.Utils;



public class PurchaseIntentResult_Data : AndroidUtils.IHmsBaseClass
{
    public string name { get => "com.huawei.hms.iap.entity.PurchaseIntentResult"; }
}
