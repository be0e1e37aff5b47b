/*
 * Supplies the Java class name of the product info result entity.
 */
using HuaweiMobileServices.Utils;



public class ProductInfoResult_Data : AndroidUtils.IHmsBaseClass
{
    public string name { get => "com.huawei.hms.iap.entity.ProductInfoResult"; }
}
