// Stand-in for Unity's Instantiate (Unity engine): clones a hierarchy with its components. Serialized
// fields are copied (lists, arrays and [Serializable] data deeply); references that lead inside the
// original point at the clone's counterparts. Events of the stand-in UI start empty in the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Clone
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Of(Object original, Transform parent)
        {
            if (original is GameObject go) return Tree(go, parent, go.name + "(Clone)");
            if (original is Component c)
            {
                var tree = Tree(c.gameObject, parent, c.gameObject.name + "(Clone)");
                return tree.components[c.gameObject.components.IndexOf(c)];
            }
            if (original is ScriptableObject) return (Object)Copy(original, new Dictionary<object, object>());
            // Other objects, such as a Mesh or a Sprite, come back as the same instance here.
            // Unity's Instantiate returns a new copy of them.
            return original;
        }

        static GameObject Tree(GameObject original, Transform parent, string name)
        {
            var map = new Dictionary<object, object>();
            var root = Shell(original, map);
            root.name = name;
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) ((GameObject)map[from.gameObject]).components.Add((Component)pair.Value);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from) CopyFields(from, pair.Value, map);
            var t = root.transform;
            t.localPosition = original.transform.localPosition;
            t.localScale = original.transform.localScale;
            t.localRotation = original.transform.localRotation;
            if (parent != null) t.SetParent(parent, false);
            root.isAsset = false;
            foreach (var g in map.Values.OfType<GameObject>()) { g.isAsset = false; if (!GameObject.Live.Contains(g)) GameObject.Live.Add(g); }
            if (root.activeInHierarchy) Lifecycle.Activate(root);
            return root;
        }

        // The objects and empty components of a hierarchy, with their parents and active flags set.
        static GameObject Shell(GameObject original, Dictionary<object, object> map)
        {
            var go = new GameObject(original.name, true) { tag = original.tag, layer = original.layer };
            if (!original.activeSelf) go.SetActive(false);
            map[original] = go;
            map[original.transform] = go.transform;
            foreach (var c in original.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                map[c] = copy;
            }
            foreach (var child in original.transform.children)
            {
                var cgo = Shell(child.gameObject, map);
                cgo.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (var type = from.GetType(); type != null && type != typeof(Component) && type != typeof(Object); type = type.BaseType)
            {
                bool stub = type.Assembly == typeof(Clone).Assembly;
                foreach (var f in type.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.DeclaringType == typeof(Transform) && f.Name != "localScale" && f.Name != "localPosition" && f.Name != "localRotation") continue;
                    if (f.DeclaringType == typeof(MonoBehaviour) || f.DeclaringType == typeof(Behaviour)) continue;
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || typeof(UnityEventBase).IsAssignableFrom(f.FieldType) && stub) continue;
                    if (!stub && !Serialized(f)) continue;
                    f.SetValue(to, Value(f.GetValue(from), map, stub));
                }
            }
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && SerializableType(f.FieldType);

        static bool SerializableType(Type t)
        {
            if (t.IsArray) return SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            // Nested lists, arrays of arrays and multidimensional arrays pass this check and are
            // copied here. Unity's serializer does not serialize them.
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) ||
                   t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType;
        }

        static object Value(object v, Dictionary<object, object> map, bool shallow)
        {
            switch (v)
            {
                // A null field stays null in the clone. Unity's serializer gives a null field of a
                // [Serializable] class a new instance, so such a field is never null after
                // cloning.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a when !shallow || a.GetType().GetElementType().IsSubclassOf(typeof(Object)):
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Value(a.GetValue(i), map, shallow), i);
                    return arr;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>) && (!shallow || v.GetType().GetGenericArguments()[0].IsSubclassOf(typeof(Object))):
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) list.Add(Value(e, map, shallow));
                    return list;
            }
            if (shallow || v.GetType().IsValueType || !v.GetType().IsDefined(typeof(SerializableAttribute), false)) return v;
            return Copy(v, map);
        }

        static object Copy(object v, Dictionary<object, object> map)
        {
            var copy = Activator.CreateInstance(v.GetType(), true);
            for (var type = v.GetType(); type != null && type != typeof(Object) && type != typeof(object); type = type.BaseType)
                foreach (var f in type.GetFields(Fields))
                    if (!f.IsInitOnly && !f.IsLiteral) f.SetValue(copy, Value(f.GetValue(v), map, false));
            return copy;
        }
    }
}
