// Stand-in for the Unity player loop: the frame loop the host drives (EngineHost), messages found
// by reflection, Invoke, coroutines, Destroy, Time and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>The host's handle on the engine stand-in: only the example and the tests call it.</summary>
public static class EngineHost
{
    private static string resourcesPath;
    private static string dataPath;

    public static int PendingRequests => WWW.Pending;
    /// <summary>How many WWW requests have been started so far.</summary>
    public static int RequestsStarted => WWW.Started;

    /// <summary>The folder Resources.Load reads; by default Assets/Resources found upward from the program.</summary>
    public static string ResourcesPath
    {
        get => resourcesPath ??= FindResources();
        set => resourcesPath = value;
    }

    public static string PersistentDataPath
    {
        get => dataPath ??= Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "engine-stand-in-" + Environment.ProcessId)).FullName;
        set => dataPath = value;
    }

    private static string FindResources()
    {
        for (var d = new DirectoryInfo(AppContext.BaseDirectory); d is not null; d = d.Parent)
        {
            string p = Path.Combine(d.FullName, "Assets", "Resources");
            if (Directory.Exists(p))
            {
                return p;
            }
        }
        return null;
    }

    /// <summary>Destroys everything (no messages) and clears the clock, PlayerPrefs, input, raycast targets, tweens, store.</summary>
    public static void Reset()
    {
        foreach (GameObject g in Engine.objects)
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
        }
        Engine.objects.Clear();
        Engine.behaviours.Clear();
        Engine.coroutines.Clear();
        Engine.invokes.Clear();
        Engine.pendingDestroy.Clear();
        Engine.posted.Clear();
        Engine.frameCount = 0;
        Engine.time = 0d;
        PlayerPrefs.DeleteAll();
        Input.Reset();
        EventSystems.EventSystem.raycastTargets.Clear();
        Resources.cache.Clear();
        Go.tweens.Clear();
        Social.Reset();
    }

    /// <summary>Runs frames until that much clock has passed.</summary>
    public static void Tick(float seconds)
    {
        double end = Engine.time + seconds;
        while (Engine.time + 1e-4 < end)
        {
            RunFrame();
        }
    }

    /// <summary>One frame, once the WWW requests in flight are done.</summary>
    public static void RunFrame()
    {
        WWW.AwaitAll(30f);
        Engine.RunFrame();
    }

    public static void SetMousePosition(Vector3 position) => Input.mousePosition = position;

    /// <summary>A click: GetMouseButtonDown(0) is true on the next frame.</summary>
    public static void PressMouse() => Input.pressPending = true;

    /// <summary>GetKey is true for this key during the next frame.</summary>
    public static void HoldKey(KeyCode key) => Input.keysPending.Add(key);

    public static void SetTouches(params Touch[] touches) => Input.touchList = touches ?? new Touch[0];

    /// <summary>What EventSystem.RaycastAll returns, nearest first, until set again.</summary>
    public static void SetRaycastTargets(params GameObject[] targets)
    {
        EventSystems.EventSystem.raycastTargets.Clear();
        EventSystems.EventSystem.raycastTargets.AddRange(targets);
    }

    /// <summary>A prefab: an asset object, outside the scene, that Instantiate copies.</summary>
    public static GameObject CreatePrefab(string name) => new GameObject(name, true);
}

internal sealed class InvokeEntry
{
    public MonoBehaviour owner;
    public string name;
    public double at;
    public float rate;
}

internal static class Engine
{
    /// <summary>
    /// Every frame advances the clock by exactly this, so deltaTime never varies, unlike Unity's
    /// measured frame time.
    /// </summary>
    internal const float Delta = 0.1f;
    internal static readonly List<GameObject> objects = new();
    internal static readonly List<MonoBehaviour> behaviours = new();
    internal static readonly List<Coroutine> coroutines = new();
    internal static readonly List<InvokeEntry> invokes = new();
    internal static readonly List<Object> pendingDestroy = new();
    internal static readonly List<Action> posted = new(); // run at the start of the next frame (the store's callbacks)
    internal static bool inFrame;
    internal static int frameCount;
    internal static double time;
    private static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new();

    internal static void RunFrame()
    {
        inFrame = true;
        frameCount++;
        time += Delta;
        Input.BeginFrame();
        try
        {
            Action[] actions = posted.ToArray();
            posted.Clear();
            foreach (Action a in actions)
            {
                try
                {
                    a();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.Alive && !b.started && b.enableCalled)
                {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator e)
                    {
                        b.StartCoroutine(e);
                    }
                }
            }
            // FixedUpdate runs exactly once per frame, before Update, unlike Unity, which runs it
            // zero or more times on its own fixed step.
            Message("FixedUpdate");
            Message("Update");
            RunInvokes();
            RunCoroutines();
            Go.Update(Delta);
            Message("LateUpdate");
            Object[] due = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            Array.ForEach(due, DestroyNow);
        }
        finally
        {
            inFrame = false;
            Input.EndFrame();
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => !b.Alive);
        }
    }

    private static void Message(string message)
    {
        foreach (MonoBehaviour b in behaviours.ToArray())
        {
            if (b.started && b.enableCalled && b.Alive)
            {
                Call(b, message);
            }
        }
    }

    /// <summary>A method by name on the type or a base; parameterless, or with one parameter when allowArg.</summary>
    internal static MethodInfo FindMethod(Type type, string name, bool allowArg)
    {
        lock (methods)
        {
            if (!methods.TryGetValue((type, name, allowArg), out MethodInfo found))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; t is not null && found is null && t != typeof(Object); t = t.BaseType)
                {
                    found = Array.Find(t.GetMethods(flags), m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= (allowArg ? 1 : 0));
                }
                methods[(type, name, allowArg)] = found;
            }
            return found;
        }
    }

    /// <summary>Calls a parameterless message if the object has one; what it throws is logged.</summary>
    internal static object Call(Object target, string message)
    {
        MethodInfo m = FindMethod(target.GetType(), message, false);
        return m is null ? null : Invoke(target, m, null);
    }

    private static object Invoke(object target, MethodInfo m, object[] args)
    {
        try
        {
            return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            return null;
        }
    }

    /// <summary>
    /// Always demands a receiver, as Unity's default RequireReceiver option does; no option exists
    /// here to drop the error.
    /// </summary>
    internal static void SendMessageUpwards(Transform from, string name, object value)
    {
        bool any = false;
        for (GameObject g = from?.go; g is not null; g = g.tr.parentT?.go)
        {
            foreach (Component c in g.activeInHierarchy ? g.components.ToArray() : new Component[0])
            {
                MethodInfo m = c is MonoBehaviour mb && mb.Alive ? FindMethod(c.GetType(), name, true) : null;
                if (m is not null)
                {
                    any = true;
                    Invoke(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
                }
            }
        }
        if (!any)
        {
            Debug.LogError("SendMessage " + name + " has no receiver!");
        }
    }

    /// <summary>Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object's activity.</summary>
    internal static void SyncBehaviour(Behaviour b)
    {
        if (b.destroyed || b.go is null || b.go.isAsset)
        {
            return;
        }
        if (b.go.activeInHierarchy && !b.awoken)
        {
            b.awoken = true;
            Call(b, "Awake");
        }
        bool want = !b.destroyed && b.enabled && b.go.activeInHierarchy;
        if (want != b.enableCalled)
        {
            b.enableCalled = want;
            Call(b, want ? "OnEnable" : "OnDisable");
        }
        if (!b.go.activeInHierarchy)
        {
            StopCoroutines(c => c.owner == b);
        }
    }

    internal static void SyncTree(GameObject g)
    {
        foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray())
        {
            SyncBehaviour(b);
        }
        foreach (Transform child in g.tr.children.ToArray())
        {
            SyncTree(child.go);
        }
    }

    internal static Component FindFirst(Predicate<Component> match) => objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(c => !c.destroyed && match(c));

    // Inside a frame, destruction waits for the frame's end, as the engine's does; outside one it is at once.
    internal static void Destroy(Object obj)
    {
        if (obj is not null)
        {
            if (inFrame) pendingDestroy.Add(obj); else DestroyNow(obj);
        }
    }

    // The scripts destroy only game objects.
    internal static void DestroyNow(Object obj)
    {
        // A Component given here throws InvalidCastException, unlike Unity's Destroy, which
        // removes just that component.
        var g = (GameObject)obj;
        if (g is null || g.destroyed)
        {
            return;
        }
        List<Component> all = g.Collect<Component>(true, true);
        all.ForEach(Disable);
        foreach (Component c in all)
        {
            Finish(c);
            c.go.destroyed = true;
        }
        g.tr.parentT?.children.Remove(g.tr);
        g.tr.parentT = null;
    }

    private static void Disable(Component c)
    {
        if (c is Behaviour b && b.enableCalled)
        {
            b.enableCalled = false;
            Call(b, "OnDisable");
        }
    }

    private static void Finish(Component c)
    {
        if (c is MonoBehaviour mb && !mb.destroyed)
        {
            if (mb.awoken)
            {
                Call(mb, "OnDestroy");
            }
            StopCoroutines(x => x.owner == mb);
            mb.CancelInvoke();
        }
        c.destroyed = true;
    }

    internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float rate) => invokes.Add(new InvokeEntry { owner = owner, name = name, at = time + Math.Max(0f, delay), rate = rate });

    private static void RunInvokes()
    {
        foreach (InvokeEntry e in invokes.ToArray())
        {
            if (!invokes.Contains(e) || e.at > time + 1e-6)
            {
                continue;
            }
            MethodInfo m = e.owner.Alive ? FindMethod(e.owner.GetType(), e.name, false) : null;
            if (e.rate <= 0f || m is null)
            {
                invokes.Remove(e);
            }
            e.at += e.rate;
            if (m is null && e.owner.Alive)
            {
                Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
            }
            else if (m is not null)
            {
                Invoke(e.owner, m, null);
            }
        }
    }

    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
        if (owner.go is null || !owner.go.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
            return null;
        }
        var c = new Coroutine { owner = owner, routine = routine ?? throw new NullReferenceException("routine is null") };
        coroutines.Add(c);
        Step(c);
        return c;
    }

    internal static void StopCoroutines(Predicate<Coroutine> match)
    {
        foreach (Coroutine c in coroutines.FindAll(match))
        {
            End(c);
        }
    }

    private static void End(Coroutine c)
    {
        c.done = true;
        coroutines.Remove(c);
    }

    private static void Step(Coroutine c)
    {
        c.stepFrame = frameCount;
        bool more = false;
        try
        {
            more = c.routine.MoveNext();
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
        if (!more)
        {
            End(c);
            return;
        }
        c.wait = c.routine.Current;
        if (c.wait is WaitForSeconds w)
        {
            c.resumeAt = time + w.seconds;
        }
        else if (c.wait is IEnumerator nested)
        {
            c.wait = StartCoroutine(c.owner, nested);
        }
    }

    // null and anything else wait one frame; WaitForSeconds the clock; a Coroutine its end; WWW its answer.
    private static bool Ready(Coroutine c) => c.wait switch
    {
        WaitForSeconds => c.stepFrame < frameCount && time + 1e-6 >= c.resumeAt,
        Coroutine other => other.done,
        WWW www => www.done,
        _ => c.stepFrame < frameCount
    };

    private static void RunCoroutines()
    {
        foreach (Coroutine c in coroutines.ToArray())
        {
            if (!c.done && (!c.owner.Alive || !c.owner.go.activeInHierarchy))
            {
                End(c);
            }
            else if (!c.done && Ready(c))
            {
                Step(c);
            }
        }
    }
}

public sealed class Coroutine
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal bool done;
    internal object wait;
    internal double resumeAt;
    internal int stepFrame;
}

public sealed class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public static class Time
{
    public static float time => (float)Engine.time;
    public static float deltaTime => Engine.Delta;
    /// <summary>
    /// The game clock rather than wall time, unlike Unity, where this keeps counting real seconds.
    /// </summary>
    public static float realtimeSinceStartup => (float)Engine.time;
}

/// <summary>
/// Only three of Unity's values: Error, Log and Exception keep Unity's numbers 0, 3 and 4, and
/// Assert and Warning are absent.
/// </summary>
public enum LogType
{
    Error,
    Log = 3,
    Exception
}

public static class Debug
{
    private static void Write(LogType type, object message, string stack = "")
    {
        string text = message?.ToString() ?? "Null";
        (type == LogType.Log ? Console.Out : Console.Error).WriteLine(type == LogType.Log ? text : type + ": " + text);
        Application.RaiseLog(text, stack, type);
    }

    public static void Log(object message) => Write(LogType.Log, message);
    public static void LogError(object message) => Write(LogType.Error, message);
    public static void LogException(Exception exception) => Write(LogType.Exception, exception, exception.StackTrace ?? "");
}
