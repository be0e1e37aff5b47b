// Stand-in for the HMS Unity plugin's utilities (AndroidUtils and HuaweiMobileServices.Utils): C#
// wrappers around objects of the Java side, listeners the Java side calls back, and Java lists read
// as C# lists, all over the Android bridge.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AndroidUtils
{
    /// <summary>Names the Java class a wrapper stands for.</summary>
    public interface IHmsBaseClass { string name { get; } }

    /// <summary>Names the Java interface a listener implements.</summary>
    public interface IAndroidBaseListener
    {
        string name { get; }
        string buildName { get; }
    }

    /// <summary>A C# wrapper around a Java object.</summary>
    public interface IAndroidBase { AndroidJavaObject obj { get; set; } }

    /// <summary>Wraps a Java object of the class T names and calls its methods by name.</summary>
    public class AndroidClass<T> : IAndroidBase where T : IHmsBaseClass
    {
        public AndroidJavaObject obj { get; set; }
        public void Call(string methodName, params object[] args) => obj.Call(methodName, args);
        public R Call<R>(string methodName, params object[] args) => obj.Call<R>(methodName, args);
    }

    /// <summary>A proxy for the Java listener interface that T names.</summary>
    public class AndroidListener<T> : AndroidJavaProxy where T : IAndroidBaseListener, new()
    {
        public AndroidListener() : base(new T().name) { }
    }

    public class Context : IAndroidBase { public AndroidJavaObject obj { get; set; } }
    public class Intent : IAndroidBase { public AndroidJavaObject obj { get; set; } }

    public static class HmsUtil
    {
        public static T GetHmsBase<T>(AndroidJavaObject obj) where T : IAndroidBase, new() => new T { obj = obj };
    }
}

namespace HuaweiMobileServices.Utils
{
    using AndroidUtils;

    public static class AndroidJavaObjectExtensions
    {
        /// <summary>Reads a java.util.List of objects, each wrapped as T.</summary>
        public static List<T> AsListIAndroidBase<T>(this AndroidJavaObject list) where T : IAndroidBase, new() =>
            Enumerable.Range(0, list.Call<int>("size")).Select(i => HmsUtil.GetHmsBase<T>(list.Call<AndroidJavaObject>("get", i))).ToList();

        /// <summary>Reads a java.util.List of strings.</summary>
        public static List<string> AsStringList(this AndroidJavaObject list) =>
            Enumerable.Range(0, list.Call<int>("size")).Select(i => list.Call<string>("get", i)).ToList();
    }
}
