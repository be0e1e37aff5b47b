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

        public virtual void onReceive(Context context, Intent intent)
        { }
        public void onReceive(AndroidJavaObject context, AndroidJavaObject intent)
        {
            onReceive(HmsUtil.GetHmsBase<Context>(context), HmsUtil.GetHmsBase<Intent>(intent));
        }
    }
}
