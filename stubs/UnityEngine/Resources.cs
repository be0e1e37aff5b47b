// Stand-in for UnityEngine.Resources, ScriptableObject and JsonUtility (Unity engine). Assets are read
// from Resources/<path>.json beside the program: a ScriptableObject table through JsonUtility, a
// GameObject through the view format (see README), whose "values" set a node's serialized values. Missing art is a blank placeholder named after its path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json with IncludeFields reads and writes public fields only, so a private
        /// field marked SerializeField is skipped, unlike Unity's JsonUtility, which serializes it.
        /// </summary>
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            var o = JsonSerializer.Deserialize(json, type, Options);
            (o as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return o;
        }
        /// <summary>
        /// OnBeforeSerialize is not called before writing in this stub, unlike Unity's JsonUtility,
        /// which calls it on an ISerializationCallbackReceiver.
        /// </summary>
        public static string ToJson(object obj) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), Options);
    }

    public static class Resources
    {
        /// <summary>The folder that holds Resources/ (the program's own folder by default).</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));

        /// <summary>
        /// A missing file gives null only when the type asked for is Object, a ScriptableObject or
        /// a component; for a GameObject or any other type it gives a new blank instance named
        /// after the last part of the path, unlike Unity, where Resources.Load returns null for any
        /// asset it cannot find.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            var file = Path.Combine(Root, path + ".json");
            Object asset;
            if (File.Exists(file))
            {
                var text = File.ReadAllText(file);
                asset = typeof(ScriptableObject).IsAssignableFrom(type)
                    ? (Object)JsonUtility.FromJson(text, type)
                    : View.Build(JsonNode.Parse(text));
            }
            else if (type == typeof(Object) || typeof(ScriptableObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type))
                return null;
            else if (type == typeof(GameObject))
                asset = new GameObject(Path.GetFileName(path), true);
            else
                asset = (Object)Activator.CreateInstance(type, true);
            asset.name = Path.GetFileName(path);
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }

    /// <summary>Builds a view: a JSON tree of objects with their components, then binds the empty fields.</summary>
    internal static class View
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>();
        static readonly JsonSerializerOptions ValueOptions = new JsonSerializerOptions { IncludeFields = true, Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() } };

        internal static GameObject Build(JsonNode json)
        {
            var binds = new List<(GameObject node, string field, JsonNode path)>();
            var root = Node(json, null, binds);
            foreach (var (node, field, path) in binds)
                foreach (var c in node.components)
                {
                    var f = Field(c.GetType(), field);
                    if (f == null) continue;
                    var targets = (path is JsonArray a ? a.Select(p => (string)p) : new[] { (string)path })
                        .Select(p => p == "." ? node.transform : node.transform.Find(p)).Where(t => t != null).Select(t => t.gameObject).ToList();
                    Set(c, f, targets);
                }
            foreach (var t in root.transform.SelfAndDescendants().ToList())
                foreach (var c in t.gameObject.components.ToList())
                    for (var type = c.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
                        foreach (var f in type.GetFields(Fields))
                            if (Serialized(f) && Empty(f.GetValue(c))) Bind(c, f, root);
            return root;
        }

        static GameObject Node(JsonNode json, Transform parent, List<(GameObject, string, JsonNode)> binds)
        {
            var go = new GameObject((string)json["name"], true);
            if (json["active"] is JsonNode active && !(bool)active) go.SetActive(false);
            foreach (var name in json["components"]?.AsArray() ?? new JsonArray())
            {
                var type = Find((string)name);
                if (type == typeof(Transform) || type == typeof(RectTransform)) continue;
                go.Attach((Component)Activator.CreateInstance(type, true));
            }
            go.transform.SetParent(parent, false);
            foreach (var child in json["children"]?.AsArray() ?? new JsonArray()) Node(child, go.transform, binds);
            foreach (var pair in json["bind"]?.AsObject() ?? new JsonObject()) binds.Add((go, pair.Key, pair.Value));
            foreach (var pair in json["values"]?.AsObject() ?? new JsonObject())
                foreach (var c in go.components)
                    if (Field(c.GetType(), pair.Key) is FieldInfo f) f.SetValue(c, pair.Value.Deserialize(f.FieldType, ValueOptions));
            return go;
        }

        static Type Find(string name)
        {
            lock (Types)
            {
                if (!Types.TryGetValue(name, out var type))
                {
                    type = Search(name);
                    if (type == null)
                    {
                        // The scripts' assembly may not be loaded yet: load the program's own assemblies.
                        var loaded = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name).ToHashSet();
                        foreach (var dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                            if (!loaded.Contains(Path.GetFileNameWithoutExtension(dll))) try { Assembly.LoadFrom(dll); } catch (BadImageFormatException) { }
                        type = Search(name) ?? throw new ArgumentException("view: no component class " + name);
                    }
                    Types[name] = type;
                }
                return type;
            }
        }

        static Type Search(string name) => AppDomain.CurrentDomain.GetAssemblies()
            .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException) { return new Type[0]; } })
            .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));

        static FieldInfo Field(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                var f = type.GetField(name, Fields);
                if (f != null) return f;
            }
            return null;
        }

        static bool Serialized(FieldInfo f) => !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)));

        static bool Empty(object v) => v == null || v is Object o && !o || v is ICollection c && c.Count == 0;

        static Type Element(Type t) => t.IsArray ? t.GetElementType()
            : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        static void Bind(Component c, FieldInfo f, GameObject root)
        {
            var type = Element(f.FieldType) ?? f.FieldType;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.IsInterface)
            {
                bool Match(Transform t) => t.name == f.Name && (type == typeof(GameObject) || t.gameObject.GetComponent(type) != null);
                var found = Breadth(c.transform).Where(Match).ToList();
                if (found.Count == 0) found = Breadth(root.transform).Where(Match).ToList();
                if (found.Count > 0) Set(c, f, found.Select(t => t.gameObject).ToList());
            }
            else if (typeof(Object).IsAssignableFrom(f.FieldType) && !typeof(ScriptableObject).IsAssignableFrom(f.FieldType) && f.DeclaringType.Assembly != typeof(View).Assembly)
            {
                var art = (Object)Activator.CreateInstance(f.FieldType, true);
                art.name = f.Name;
                f.SetValue(c, art);
            }
        }

        static void Set(Component c, FieldInfo f, List<GameObject> targets)
        {
            var type = Element(f.FieldType) ?? f.FieldType;
            var values = targets.Select(g => type == typeof(GameObject) ? g : (object)g.GetComponent(type)).Where(v => v != null).ToList();
            if (f.FieldType.IsArray)
            {
                var arr = Array.CreateInstance(type, values.Count);
                for (int i = 0; i < values.Count; i++) arr.SetValue(values[i], i);
                f.SetValue(c, arr);
            }
            else if (Element(f.FieldType) != null)
            {
                var list = (IList)Activator.CreateInstance(f.FieldType);
                values.ForEach(v => list.Add(v));
                f.SetValue(c, list);
            }
            else if (values.Count > 0) f.SetValue(c, values[0]);
        }

        static IEnumerable<Transform> Breadth(Transform from)
        {
            var queue = new Queue<Transform>();
            queue.Enqueue(from);
            while (queue.Count > 0)
            {
                var t = queue.Dequeue();
                yield return t;
                foreach (var c in t.children) queue.Enqueue(c);
            }
        }
    }
}
