// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject and the inspector attributes. It keeps state and drives the life cycle (Loop.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    private static int lastId;
    internal bool destroyed;
    private int id = ++lastId;

    public virtual string name { get; set; }

    internal virtual bool Alive => !destroyed;

    public int GetInstanceID() => id;

    private static bool IsNull(Object o) => o is null || !o.Alive;
    public static implicit operator bool(Object o) => !IsNull(o);
    public static bool operator ==(Object a, Object b) => a is null || b is null ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object other) => other is Object o ? ReferenceEquals(this, o) : other is null && !Alive;
    public override int GetHashCode() => id;
    public override string ToString() => (Alive ? name : "null") + " (" + GetType().FullName + ")";

    public static void Destroy(Object obj) => Engine.Destroy(obj);
    public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
    public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null, null);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object => (T)Cloner.Clone(original, parent, position, rotation);
}

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new();
    internal Transform tr;
    internal bool selfActive = true;
    internal bool isAsset;

    public GameObject(string name = "New Game Object") : this(name, false)
    {
        Engine.objects.Add(this);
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
    public string tag { get; set; } = "Untagged";
    public bool activeSelf => selfActive;
    public bool activeInHierarchy => !destroyed && !isAsset && selfActive && (tr.parentT is null || tr.parentT.go.activeInHierarchy);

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
        var c = (Component)Activator.CreateInstance(type, true);
        Attach(c);
        if (c is Behaviour b)
        {
            Engine.SyncBehaviour(b);
        }
        return c;
    }

    public T GetComponent<T>() => (T)(object)components.Find(c => c is T && !c.destroyed);
    public T[] GetComponents<T>() => Collect<T>(true, false).ToArray();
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

    /// <summary>An active object by name.</summary>
    public static GameObject Find(string name) => Engine.objects.ToArray().FirstOrDefault(g => name != "" && g.activeInHierarchy && g.name == name);
}

public class Component : Object
{
    [NonSerialized] internal GameObject go;

    internal override bool Alive => !destroyed && go is not null && !go.destroyed;
    public GameObject gameObject => go;
    public Transform transform => go?.tr;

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
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);

    public void SendMessageUpwards(string methodName, object value = null) => Engine.SendMessageUpwards(transform, methodName, value);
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
}

public class MonoBehaviour : Behaviour
{
    [NonSerialized] internal bool started;

    public static void print(object message) => Debug.Log(message);

    public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
    public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
    public void CancelInvoke(string methodName = null) => Engine.invokes.RemoveAll(e => e.owner == this && (methodName is null || e.name == methodName));
    public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(c => c == routine);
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
    /// <summary>
    /// This stub drops the header text, while Unity's HeaderAttribute keeps it in its header field.
    /// </summary>
    public HeaderAttribute(string header)
    {
    }
}
