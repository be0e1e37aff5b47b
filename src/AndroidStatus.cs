using UnityEngine;

public class AndroidStatus : AndroidUtils.AndroidClass<HMSStatus_Data>
{

    /**
    * Returns whether the current status contains resolution information.
    *
    * @return Return whether the current status contains resolution information.
    */
    public bool hasResolution()
    {
        return Call<bool>("hasResolution");
    }

    /**
    * Display the resolution UI if the current status contains resolution information.
    *
    */
    public void startResolutionForResult()
    {
        Call("startResolutionForResult", new object[] { IapManager.GetActivity(), 6666 });
    }

}

public class HMSStatus_Data : AndroidUtils.IHmsBaseClass
{
    public string name { get { return "com.huawei.hms.support.api.client.Status"; } }
}
