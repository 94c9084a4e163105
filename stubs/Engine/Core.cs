// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject and the inspector attributes. It keeps state and drives the life cycle (Loop.cs).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Object
{
    private static int lastId;
    [NonSerialized] internal bool destroyed;
    [NonSerialized] private int id = ++lastId;
    [NonSerialized] private string objectName;

    public virtual string name
    {
        get => objectName;
        set => objectName = value;
    }

    internal virtual bool Alive => !destroyed;
    internal Object ShallowCopy()
    {
        var copy = (Object)MemberwiseClone();
        copy.id = ++lastId;
        copy.destroyed = false;
        return copy;
    }
    public int GetInstanceID() => id;

    private static bool IsNull(Object o) => o is null || !o.Alive;
    public static implicit operator bool(Object o) => !IsNull(o);
    public static bool operator ==(Object a, Object b) => a is null || b is null ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object other) => other is Object o ? ReferenceEquals(this, o) : other is null && !Alive;
    public override int GetHashCode() => id;
    public override string ToString() => (Alive ? name : "null") + " (" + GetType().FullName + ")";

    public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);
    public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
    public static void DontDestroyOnLoad(Object target)
    {
    }

    public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, null, null);
    public static Object Instantiate(Object original, Transform parent, bool worldPositionStays = false) => Cloner.Clone(original, parent, worldPositionStays, null, null);
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent = null) => Cloner.Clone(original, parent, false, position, rotation);
    public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
    public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays = false) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

    public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    public static Object FindObjectOfType(Type type) => Engine.FindAll(type).Find(o => true);
    public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindAll(typeof(T)).ConvertAll(o => (T)o).ToArray();
}

public sealed class GameObject : Object
{
    [NonSerialized] internal readonly List<Component> components = new();
    [NonSerialized] internal Transform tr;
    [NonSerialized] internal bool selfActive = true;
    [NonSerialized] internal bool isAsset;

    public GameObject(string name = "New Game Object") : this(name, false)
    {
        Engine.objects.Add(this);
    }

    public GameObject(string name, params Type[] components) : this(name)
    {
        Array.ForEach(components, t => AddComponent(t));
    }

    // A bare object (an asset, or a copy that Instantiate fills); not yet in the scene.
    internal GameObject(string name, bool asset, bool withTransform = true)
    {
        this.name = name;
        isAsset = asset;
        if (withTransform)
        {
            Attach(new RectTransform());
        }
    }

    internal void Attach(Component c)
    {
        c.go = this;
        components.Add(c);
        tr ??= c as Transform;
        if (c is MonoBehaviour mb && !isAsset)
        {
            Engine.behaviours.Add(mb);
        }
    }

    public Transform transform => tr;
    public GameObject gameObject => this;
    public string tag { get; set; } = "Untagged";
    public int layer { get; set; }
    public bool activeSelf => selfActive;
    public bool activeInHierarchy => !destroyed && !isAsset && selfActive && (tr.parentT is null || tr.parentT.gameObject.activeInHierarchy);
    public bool CompareTag(string t) => tag == t;

    public void SetActive(bool value)
    {
        if (!destroyed && selfActive != value)
        {
            selfActive = value;
            Engine.SyncTree(this);
        }
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        if (type.IsInstanceOfType(tr))
        {
            return tr;
        }
        foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
        {
            foreach (Type need in req.types)
            {
                if (need is not null && GetComponent(need) is null)
                {
                    AddComponent(need);
                }
            }
        }
        var c = (Component)Activator.CreateInstance(type, true);
        Attach(c);
        if (c is Behaviour b)
        {
            Engine.SyncBehaviour(b);
        }
        return c;
    }

    public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
    public Component GetComponent(Type type) => components.Find(c => type.IsInstanceOfType(c) && !c.destroyed);
    public T[] GetComponents<T>() => Collect<T>(true, false).ToArray();
    public T GetComponentInChildren<T>(bool includeInactive = false) => Collect<T>(includeInactive, true).Find(c => true);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Collect<T>(includeInactive, true).ToArray();

    internal List<T> Collect<T>(bool includeInactive, bool recurse, List<T> list = null)
    {
        list ??= new List<T>();
        if (includeInactive || activeInHierarchy)
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    list.Add(t);
                }
            }
            for (int i = 0; recurse && i < tr.children.Count; i++)
            {
                tr.children[i].go.Collect(includeInactive, true, list);
            }
        }
        return list;
    }

    public T GetComponentInParent<T>(bool includeInactive = false)
    {
        for (Transform t = tr; t is not null; t = t.parentT)
        {
            T c = t.go.GetComponent<T>();
            if (c is not null && (includeInactive || t.go.activeInHierarchy))
            {
                return c;
            }
        }
        return default;
    }

    public void SendMessage(string methodName, object value = null) => Engine.SendMessage(new[] { this }, methodName, value);

    public void SendMessageUpwards(string methodName, object value = null)
    {
        var chain = new List<GameObject>();
        for (Transform t = tr; t is not null; t = t.parentT)
        {
            chain.Add(t.go);
        }
        Engine.SendMessage(chain, methodName, value);
    }

    /// <summary>An active object by name, or by a path of names ("Canvas/Window/Title").</summary>
    public static GameObject Find(string name)
    {
        string[] parts = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
        foreach (GameObject g in Engine.objects.ToArray())
        {
            if (parts.Length == 0 || !g.activeInHierarchy || g.name != parts[parts.Length - 1])
            {
                continue;
            }
            Transform t = g.tr;
            int i = parts.Length - 1;
            for (; i > 0 && t.parentT is not null && t.parentT.name == parts[i - 1]; i--)
            {
                t = t.parentT;
            }
            if (i == 0 && (!name.StartsWith("/") || t.parentT is null))
            {
                return g;
            }
        }
        return null;
    }

    public static GameObject FindWithTag(string tag) => Engine.objects.Find(g => g.activeInHierarchy && g.tag == tag);
}

public class Component : Object
{
    [NonSerialized] internal GameObject go;

    internal override bool Alive => !destroyed && go is not null && !go.destroyed;
    public GameObject gameObject => go;
    public Transform transform => go?.tr;

    public string tag
    {
        get => go.tag;
        set => go.tag = value;
    }

    public override string name
    {
        get => go is not null ? go.name : base.name;
        set
        {
            if (go is not null) go.name = value; else base.name = value;
        }
    }

    public bool CompareTag(string t) => go.tag == t;
    public T GetComponent<T>() => go.GetComponent<T>();
    public Component GetComponent(Type type) => go.GetComponent(type);
    public T[] GetComponents<T>() => go.GetComponents<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
    public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
    public void SendMessageUpwards(string methodName, object value = null) => go.SendMessageUpwards(methodName, value);
}

public class Behaviour : Component
{
    private bool enabledValue = true;
    [NonSerialized] internal bool awoken;
    [NonSerialized] internal bool enableCalled;

    public bool enabled
    {
        get => enabledValue;
        set
        {
            enabledValue = value;
            if (go is not null)
            {
                Engine.SyncBehaviour(this);
            }
        }
    }

    public bool isActiveAndEnabled => enabledValue && go is not null && go.activeInHierarchy;
}

public class MonoBehaviour : Behaviour
{
    [NonSerialized] internal bool started;
    [NonSerialized] internal int running;

    public static void print(object message) => Debug.Log(message);

    public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
    public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
    public void CancelInvoke(string methodName = null) => Engine.invokes.RemoveAll(e => e.owner == this && (methodName is null || e.name == methodName));
    public bool IsInvoking(string methodName = null) => Engine.invokes.Exists(e => e.owner == this && (methodName is null || e.name == methodName));

    public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

    public Coroutine StartCoroutine(string methodName, object value = null)
    {
        object r = Engine.CallMethod(this, methodName, value, out bool found);
        if (!found)
        {
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
        }
        return r is IEnumerator e ? Engine.StartCoroutine(this, e, methodName) : null;
    }

    public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(c => c == routine);
    public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(c => c.owner == this && c.routine == routine);
    public void StopCoroutine(string methodName) => Engine.StopCoroutines(c => c.owner == this && c.methodName == methodName);
    public void StopAllCoroutines() => Engine.StopCoroutines(c => c.owner == this);
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

    public static ScriptableObject CreateInstance(Type type)
    {
        var so = (ScriptableObject)Activator.CreateInstance(type, true);
        so.Wake();
        return so;
    }

    internal void Wake()
    {
        Engine.Call(this, "Awake");
        Engine.Call(this, "OnEnable");
    }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute
{
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class HideInInspector : Attribute
{
}

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public sealed class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header)
    {
    }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max)
    {
    }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class TooltipAttribute : Attribute
{
    public TooltipAttribute(string tooltip)
    {
    }
}

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public sealed class SpaceAttribute : Attribute
{
    public SpaceAttribute(float height = 8f)
    {
    }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class TextAreaAttribute : Attribute
{
    public TextAreaAttribute(int minLines = 3, int maxLines = 3)
    {
    }
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
    internal readonly Type[] types;

    public RequireComponent(Type a, Type b = null, Type c = null)
    {
        types = new[] { a, b, c };
    }
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class ExecuteInEditMode : Attribute
{
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class DisallowMultipleComponent : Attribute
{
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class CreateAssetMenuAttribute : Attribute
{
    public string fileName { get; set; }
    public string menuName { get; set; }
    public int order { get; set; }
}
