/*
 * Reads a product's id, name and price from the Java object it wraps; each getter calls the Java
 * method of that name, and the price comes back as a string.
 */
using HuaweiMobileServices.Utils;



public class ProductInfo : AndroidUtils.AndroidClass<ProductInfo_Data>
{
    public string getProductId()
    {
        return Call<string>("getProductId");
    }

    public string getProductName()
    {
        return Call<string>("getProductName");
    }

    public string getPrice()
    {
        return Call<string>("getPrice");
    }
}
