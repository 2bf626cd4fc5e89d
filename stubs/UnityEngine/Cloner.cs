// Stand-in for Unity's Instantiate: clones a hierarchy, copies serialized fields and points references into the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        static readonly object Skip = new object();

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, (Vector3 pos, Quaternion rot)? placement)
        {
            if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            Engine.BeginBatch();
            try
            {
                GameObject root = CloneObject(source, map);
                foreach (var pair in map)
                    if (pair.Key is Component c) CopyFields(c, pair.Value, c.GetType(), map, 0);
                root.name = source.name + "(Clone)";
                Transform t = root.transform;
                if (parent != null) t.SetParent(parent, worldPositionStays);
                if (placement != null) { t.position = placement.Value.pos; t.rotation = placement.Value.rot; }
                else if (parent == null && source.transform.parent != null)
                {
                    t.position = source.transform.position;
                    t.rotation = source.transform.rotation;
                }
                Engine.Refresh(root);
                return map[original];
            }
            finally { Engine.EndBatch(); }
        }

        static GameObject CloneObject(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.active = src.active;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            foreach (var c in src.components)
            {
                if (c.destroyed) continue;
                Component copy;
                if (c is Transform) copy = c is RectTransform ? go.AddComponent<RectTransform>() : go.transform;
                else
                {
                    copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.go = go;
                    go.components.Add(copy);
                }
                map[c] = copy;
            }
            foreach (var child in src.transform.children)
            {
                GameObject cc = CloneObject(child.gameObject, map);
                Engine.roots.Remove(cc);
                cc.transform.m_Parent = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) return false;
            if (f.DeclaringType.Assembly == typeof(Object).Assembly) return true;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f)) continue;
                    object v = CopyValue(f.GetValue(src), f.FieldType, map, depth);
                    if (v != Skip) f.SetValue(dst, v);
                }
            }
        }

        static object CopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return typeof(Delegate).IsAssignableFrom(declared) ? Skip : null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            Type type = v.GetType();
            // Any struct value is copied whole here, whether or not it is marked [Serializable];
            // Unity copies only the serializable fields of a [Serializable] struct, so a
            // non-serializable struct field or a private field in one would hold defaults in a
            // clone made by Unity.
            if (type.IsPrimitive || type.IsEnum || v is string || type.IsValueType) return v;
            if (depth > 8) return Skip;
            if (v is Array arr && arr.Rank == 1)
            {
                var copy = Array.CreateInstance(type.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                {
                    object e = CopyValue(arr.GetValue(i), type.GetElementType(), map, depth + 1);
                    if (e == Skip) return Skip;
                    copy.SetValue(e, i);
                }
                return copy;
            }
            // Lists nested in lists, such as a List<List<int>> field, are copied element by
            // element here, while Unity does not serialize nested containers and leaves such a
            // field out of the clone.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v)
                {
                    object e = CopyValue(item, type.GetGenericArguments()[0], map, depth + 1);
                    if (e == Skip) return Skip;
                    list.Add(e);
                }
                return list;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type) && !type.IsGenericType || IsUnityEvent(type))
            {
                object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true)
                    : RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(v, copy, type, map, depth + 1);
                return copy;
            }
            return Skip;
        }

        static bool IsUnityEvent(Type t) => typeof(Events.UnityEventBase).IsAssignableFrom(t);
    }
}
