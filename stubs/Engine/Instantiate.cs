// Stand-in for Object.Instantiate: a deep copy of a GameObject hierarchy and its components, with
// every reference into the original hierarchy pointed at the copy's counterpart.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine;

internal static class Cloner
{
    private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    private static readonly object Keep = new();

    internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
    {
        if (original is null)
        {
            throw new ArgumentException("The Object you want to instantiate is null.");
        }
        GameObject src = original as GameObject ?? ((Component)original).gameObject;
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        var gos = new List<GameObject>();
        GameObject root = CopyTree(src, map, gos);
        foreach (var pair in new List<KeyValuePair<object, object>>(map))
        {
            if (pair.Key is Component c)
            {
                CopyFields(c, pair.Value, c.GetType(), map);
            }
        }
        root.name = src.name + "(Clone)";
        Transform rt = root.tr;
        if (parent is not null)
        {
            rt.parentT = parent;
            parent.children.Add(rt);
        }
        rt.position = position ?? src.tr.position;
        rt.rotation = rotation ?? src.tr.rotation;
        foreach (GameObject copy in gos)
        {
            Engine.objects.Add(copy);
            foreach (Component c in copy.components)
            {
                if (c is MonoBehaviour mb)
                {
                    Engine.behaviours.Add(mb);
                }
            }
        }
        Engine.SyncTree(root);
        return (Object)map[original];
    }

    private static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<GameObject> gos)
    {
        var g = new GameObject(src.name, false, false) { tag = src.tag, selfActive = src.selfActive };
        map[src] = g;
        gos.Add(g);
        foreach (Component c in src.components)
        {
            if (c.destroyed)
            {
                continue;
            }
            var copy = (Component)New(c.GetType());
            copy.go = g;
            g.components.Add(copy);
            if (copy is Transform t && g.tr is null)
            {
                g.tr = t;
            }
            map[c] = copy;
        }
        foreach (Transform child in src.tr.children)
        {
            GameObject cg = CopyTree(child.gameObject, map, gos);
            cg.tr.parentT = g.tr;
            g.tr.children.Add(cg.tr);
        }
        return g;
    }

    private static object New(Type t)
    {
        ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        return ctor is not null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
    }

    private static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
    {
        for (Type t = type; t is not null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(Fields))
            {
                // Copies private fields too, unlike Unity, whose clone carries over only
                // serialized fields (public or marked SerializeField); a readonly or NonSerialized
                // field keeps what the copy's constructor set.
                if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || f.IsLiteral)
                {
                    continue;
                }
                object v = CopyValue(f.GetValue(src), map);
                if (v != Keep)
                {
                    f.SetValue(dst, v);
                }
            }
        }
    }

    private static object CopyValue(object v, Dictionary<object, object> map)
    {
        if (v is null)
        {
            return null;
        }
        if (v is Object o)
        {
            return map.TryGetValue(o, out object m) ? m : o;
        }
        Type t = v.GetType();
        if (t.IsPrimitive || t.IsEnum || v is string || v is decimal || t.Assembly == typeof(Object).Assembly && t.IsValueType)
        {
            return v;
        }
        if (v is Delegate)
        {
            return Keep;
        }
        if (map.TryGetValue(v, out object done))
        {
            return done;
        }
        if (v is Array a)
        {
            Array na = Array.CreateInstance(t.GetElementType(), a.Length);
            map[v] = na;
            for (int i = 0; i < a.Length; i++)
            {
                na.SetValue(Unkeep(CopyValue(a.GetValue(i), map)), i);
            }
            return na;
        }
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
        {
            var nl = (IList)Activator.CreateInstance(t);
            map[v] = nl;
            foreach (object item in (IList)v)
            {
                nl.Add(Unkeep(CopyValue(item, map)));
            }
            return nl;
        }
        // Runtime listeners added with AddListener are copied here and pointed at the clone's
        // objects, while Unity copies only persistent listeners, so its clone starts with no
        // runtime ones.
        if (v is UnityEventBase ev)
        {
            var ne = (UnityEventBase)New(t);
            map[v] = ne;
            foreach (Delegate d in ev.calls)
            {
                ne.calls.Add(d.Target is Object target && map.TryGetValue(target, out object nt) ? Delegate.CreateDelegate(d.GetType(), nt, d.Method) : d);
            }
            return ne;
        }
        if (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"))
        {
            object copy = t.IsValueType ? Activator.CreateInstance(t) : New(t);
            map[v] = copy;
            CopyFields(v, copy, t, map);
            return copy;
        }
        // An instance of a class not marked Serializable is shared with the original here, while
        // Unity's clone would get a fresh, field-initialized value.
        if (t.IsValueType || !(v is IEnumerable))
        {
            return v;
        }
        return Keep;
    }

    private static object Unkeep(object v) => v == Keep ? null : v;
}
