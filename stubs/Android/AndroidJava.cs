// Stand-in for UnityEngine.AndroidJavaObject, AndroidJavaClass and AndroidJavaProxy (Unity engine's
// Android bridge), and java.util.ArrayList of the stand-in Java side. The Java side is plain C#
// classes named as their Java classes (namespace = package); their public methods are called by name.
// Objects crossing to C# come as AndroidJavaObject where the caller expects one; AndroidJavaObject
// arguments cross to Java as the object they wrap.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly object target;
        internal AndroidJavaObject(object target) { this.target = target; }

        public void Call(string methodName, params object[] args) => Bridge.Call(target, methodName, Bridge.ToJava(args));
        public T Call<T>(string methodName, params object[] args) => Bridge.To<T>(Bridge.Call(target, methodName, Bridge.ToJava(args)));
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly Type type;
        public AndroidJavaClass(string className) : base(null)
        {
            type = typeof(AndroidJavaClass).Assembly.GetType(className)
                ?? throw new TypeLoadException("java.lang.ClassNotFoundException: " + className);
        }

        public T GetStatic<T>(string fieldName) => Bridge.To<T>(
            type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static)?.GetValue(null)
            ?? type.GetProperty(fieldName, BindingFlags.Public | BindingFlags.Static)?.GetValue(null));
    }

    /// <summary>A C# object that implements a Java interface; the Java side calls it through Invoke.</summary>
    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }

        /// <summary>Calls this object's C# method of that name; Java objects among the arguments arrive wrapped.</summary>
        public virtual AndroidJavaObject Invoke(string methodName, params object[] args) => Bridge.To<AndroidJavaObject>(Bridge.Call(this, methodName, args));
    }

    static class Bridge
    {
        internal static object[] ToJava(object[] args) => (args ?? new object[0]).Select(a => a is AndroidJavaObject o ? o.target : a).ToArray();

        internal static T To<T>(object v) => v == null ? default
            : typeof(T) == typeof(AndroidJavaObject) ? (T)(object)(v as AndroidJavaObject ?? new AndroidJavaObject(v))
            : v.GetType().IsPrimitive && typeof(T).IsPrimitive ? (T)Convert.ChangeType(v, typeof(T)) : (T)v;

        /// <summary>Calls the public method of that name whose parameters take the arguments.</summary>
        internal static object Call(object target, string name, object[] args)
        {
            foreach (var m in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == name))
                if (Fit(m.GetParameters(), args) is object[] a)
                    return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, a, null);
            throw new MissingMethodException("java.lang.NoSuchMethodError: " + target.GetType().FullName + "." + name);
        }

        static object[] Fit(ParameterInfo[] ps, object[] args)
        {
            if (ps.Length != args.Length) return null;
            var a = new object[args.Length];
            for (int i = 0; i < a.Length; i++)
            {
                var t = ps[i].ParameterType;
                a[i] = t == typeof(AndroidJavaObject) ? To<AndroidJavaObject>(args[i])
                    : args[i] != null && args[i].GetType().IsPrimitive && t.IsPrimitive ? Convert.ChangeType(args[i], t) : args[i];
                if (a[i] == null ? t.IsValueType : !t.IsInstanceOfType(a[i])) return null;
            }
            return a;
        }
    }
}

namespace java.util
{
    public class ArrayList : System.Collections.Generic.List<object>
    {
        public int size() => Count;
        public object get(int index) => this[index];
    }
}
