/*
 * Supplies the Java class name of a single product info entity.
 */
using HuaweiMobileServices.Utils;


public class ProductInfo_Data : AndroidUtils.IHmsBaseClass
{
    public string name { get => "com.huawei.hms.iap.entity.ProductInfo"; }
}
