using UnityEngine;

public class ConsumeOwnedPurchaseResult : AndroidUtils.AndroidClass<ConsumeOwnedPurchaseResult_Data>
{

    //java method
	
	/**
     * Obtain the product purchase data.
     *
     * @return product purchase data.
     */
    public string getConsumePurchaseData()
    {
        return Call<string>("getConsumePurchaseData");
    }

    //java method
	
	/**
     * Set the product purchase data.
     *
     * @param consumePurchaseData the product purchase data
     */
    public void setConsumePurchaseData(string consumePurchaseData)
    {
        Call("setConsumePurchaseData", new object[] { consumePurchaseData });
    }

    //java method
	
	/**
     * Obtain the product purchase signature.
     *
     * @return product purchase signature.
     */
    public string getDataSignature()
    {
        return Call<string>("getDataSignature");
    }

    //java method
	
	/**
     * Set the product purchase signature.
     *
     * @param dataSignature the product purchase signature
     */
    public void setDataSignature(string dataSignature)
    {
        Call("setDataSignature", new object[] { dataSignature });
    }

    //java method
	
	/**
     * Obtain the request result code.
     *
     * @return request result code.
     */
    public int getReturnCode()
    {
        return Call<int>("getReturnCode");
    }

    //java method
	
	/**
     * Set the request result code.
     *
     * @param returnCode the request result code
     */
    public void setReturnCode(int returnCode)
    {
        Call("setReturnCode", new object[] { returnCode });
    }

    //java method
	
	/**
     * Obtain the error message returned upon a request failure.
     *
     * @return error message returned upon a request failure.
     */
    public string getErrMsg()
    {
        return Call<string>("getErrMsg");
    }

    //java method
	
	/**
     * Set the error message returned upon a request failure.
     *
     * @param errMsg the error message returned upon a request failure
     */
    public void setErrMsg(string errMsg)
    {
        Call("setErrMsg", new object[] { errMsg });
    }
}

public class ConsumeOwnedPurchaseResult_Data : AndroidUtils.IHmsBaseClass
{
    public string name { get { return "com.huawei.hms.iap.entity.ConsumeOwnedPurchaseResult"; } }
}
