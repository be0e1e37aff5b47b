/*
 * Proxies the Java IBroadcastReceiver interface. Java calls arrive as raw objects, are wrapped
 * into Context and Intent by HmsUtil.GetHmsBase, and go to the virtual onReceive, which is empty
 * unless overridden.
 */
using UnityEngine;

namespace AndroidUtils
{
    public class IBroadcastReceiver : AndroidJavaProxy
    {
        public IBroadcastReceiver() : base("com.unity.hms.location.IBroadcastReceiver")
        { }

        public virtual void onReceive(Context arg0, Intent arg1)
        { }
        public void onReceive(AndroidJavaObject arg0, AndroidJavaObject arg1)
        {
            onReceive(HmsUtil.GetHmsBase<Context>(arg0), HmsUtil.GetHmsBase<Intent>(arg1));
        }
    }
}
