// Stand-in for the Unity player loop: the frame loop the host drives (EngineHost), messages found
// by reflection, Invoke, coroutines, Destroy, Time and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine;

/// <summary>The host's handle on the engine stand-in: only the example and the tests call it.</summary>
public static class EngineHost
{
    private static string resourcesPath;
    private static string dataPath;

    /// <summary>Clock step of one frame, in seconds.</summary>
    public static float FrameStep { get; set; } = 0.1f;

    /// <summary>When true (the default) each frame first waits for the WWW requests in flight.</summary>
    public static bool WaitForRequests { get; set; } = true;

    public static bool QuitRequested { get; internal set; }
    public static int PendingRequests => WWW.Pending;
    /// <summary>How many WWW requests have been started so far.</summary>
    public static int RequestsStarted => WWW.Started;

    /// <summary>The folder Resources.Load reads; by default 001_StaticClasses/Resources found upward from the program.</summary>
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
            string p = Path.Combine(d.FullName, "001_StaticClasses", "Resources");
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
        Engine.time = Engine.unscaledTime = 0d;
        Time.timeScale = 1f;
        QuitRequested = false;
        PlayerPrefs.DeleteAll();
        Input.Reset();
        EventSystems.EventSystem.raycastTargets.Clear();
        Resources.cache.Clear();
        Go.tweens.Clear();
        Social.Reset();
        Purchasing.UnityPurchasing.TestSetPaid(false);
    }

    /// <summary>Runs frames of FrameStep until that much (unscaled) clock has passed.</summary>
    public static void Tick(float seconds)
    {
        double end = Engine.unscaledTime + seconds;
        while (Engine.unscaledTime + 1e-4 < end)
        {
            RunFrame();
        }
    }

    /// <summary>One frame: Start, FixedUpdate, Update, Invoke, coroutines, tweens, LateUpdate, end of frame, Destroy.</summary>
    public static void RunFrame()
    {
        if (WaitForRequests)
        {
            AwaitRequests();
        }
        Engine.RunFrame(FrameStep);
    }

    /// <summary>Blocks until every WWW request in flight is done; false on timeout.</summary>
    public static bool AwaitRequests(float timeoutSeconds = 30f) => WWW.AwaitAll(timeoutSeconds);

    public static void SetMousePosition(Vector3 position) => Input.mousePositionValue = position;

    /// <summary>A click: GetMouseButtonDown and GetMouseButton on the next frame, GetMouseButtonUp on the one after.</summary>
    public static void PressMouse(int button = 0) => Input.pressPending |= 1 << button;

    /// <summary>GetKey and GetKeyDown are true for this key during the next frame.</summary>
    public static void HoldKey(KeyCode key) => Input.keysPending.Add(key);

    public static void SetTouches(params Touch[] touches) => Input.touchList = touches ?? new Touch[0];

    /// <summary>What EventSystem.RaycastAll returns, nearest first, until set again.</summary>
    public static void SetRaycastTargets(params GameObject[] targets)
    {
        EventSystems.EventSystem.raycastTargets.Clear();
        EventSystems.EventSystem.raycastTargets.AddRange(targets ?? new GameObject[0]);
    }

    /// <summary>The live top-level objects, in creation order.</summary>
    /// <summary>A prefab: an asset object, outside the scene, that Instantiate copies.</summary>
    public static GameObject CreatePrefab(string name) => new GameObject(name, true);

    public static List<GameObject> GetRootObjects() => Engine.objects.FindAll(g => !g.destroyed && g.tr.parentT is null);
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
    internal static readonly List<GameObject> objects = new();
    internal static readonly List<MonoBehaviour> behaviours = new();
    internal static readonly List<Coroutine> coroutines = new();
    internal static readonly List<InvokeEntry> invokes = new();
    internal static readonly List<(Object obj, double at)> pendingDestroy = new List<(Object, double)>();
    internal static readonly List<Action> posted = new();
    internal static bool inFrame;
    internal static int frameCount;
    internal static double time, unscaledTime;
    internal static float deltaTime = 0.1f, unscaledDeltaTime = 0.1f;
    private static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new();

    /// <summary>Queues an action for the start of the next frame (the store's callbacks).</summary>
    internal static void Post(Action a) => posted.Add(a);

    internal static void RunFrame(float step)
    {
        inFrame = true;
        frameCount++;
        unscaledDeltaTime = step;
        deltaTime = step * Time.timeScale;
        unscaledTime += step;
        time += deltaTime;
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
            Message("FixedUpdate");
            Message("Update");
            RunInvokes();
            RunCoroutines(false);
            Go.Update(deltaTime);
            Message("LateUpdate");
            RunCoroutines(true);
            foreach (var p in pendingDestroy.ToArray())
            {
                if (p.at <= time)
                {
                    pendingDestroy.Remove(p);
                    DestroyNow(p.obj);
                }
            }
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

    /// <summary>A method by name, private or public, declared on the type or a base; parameterless, or with one parameter when allowArg.</summary>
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

    internal static object CallMethod(Object target, string name, object arg, out bool found)
    {
        MethodInfo m = FindMethod(target.GetType(), name, true);
        found = m is not null;
        return found ? Invoke(target, m, m.GetParameters().Length == 1 ? new[] { arg } : null) : null;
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

    internal static void SendMessage(IEnumerable<GameObject> targets, string name, object value)
    {
        bool any = false;
        foreach (GameObject g in targets)
        {
            foreach (Component c in g.activeInHierarchy ? g.components.ToArray() : new Component[0])
            {
                if (c is MonoBehaviour mb && mb.Alive)
                {
                    CallMethod(mb, name, value, out bool found);
                    any |= found;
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
        if (b is MonoBehaviour mb && mb.running > 0 && !b.go.activeInHierarchy)
        {
            StopCoroutines(c => c.owner == mb);
        }
    }

    internal static void SyncTree(GameObject g)
    {
        foreach (Component c in g.components.ToArray())
        {
            if (c is Behaviour b)
            {
                SyncBehaviour(b);
            }
        }
        foreach (Transform child in g.tr.children.ToArray())
        {
            SyncTree(child.go);
        }
    }

    internal static List<Object> FindAll(Type type)
    {
        var list = new List<Object>();
        foreach (GameObject g in objects.ToArray())
        {
            if (g.activeInHierarchy)
            {
                list.AddRange(type.IsInstanceOfType(g) ? new Object[] { g } : g.components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed));
            }
        }
        return list;
    }

    // Inside a frame, destruction waits for the frame's end, as the engine's does; outside one it is at once.
    internal static void Destroy(Object obj, float t)
    {
        if (obj is null)
        {
            return;
        }
        if (t <= 0f && !inFrame) DestroyNow(obj); else pendingDestroy.Add((obj, time + t));
    }

    internal static void DestroyNow(Object obj)
    {
        if (obj is null || obj.destroyed)
        {
            return;
        }
        if (obj is GameObject g)
        {
            List<Component> all = g.Collect<Component>(true, true);
            foreach (Component c in all)
            {
                Disable(c);
            }
            foreach (Component c in all)
            {
                Finish(c);
                c.go.destroyed = true;
            }
            g.tr.parentT?.children.Remove(g.tr);
            g.tr.parentT = null;
        }
        else if (obj is Transform)
        {
            Debug.LogError("Destroying the Transform component of a GameObject is not permitted.");
        }
        else if (obj is Component c)
        {
            Disable(c);
            Finish(c);
            c.go?.components.Remove(c);
        }
        else
        {
            Call(obj, "OnDisable");
            Call(obj, "OnDestroy");
            obj.destroyed = true;
        }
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

    internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float rate)
    {
        invokes.Add(new InvokeEntry { owner = owner, name = name, at = time + Math.Max(0f, delay), rate = rate });
    }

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

    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
    {
        if (owner.go is null || !owner.go.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
            return null;
        }
        var c = new Coroutine { owner = owner, routine = routine ?? throw new NullReferenceException("routine is null"), methodName = methodName };
        owner.running++;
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
        if (!c.done)
        {
            c.done = true;
            c.owner.running--;
            coroutines.Remove(c);
        }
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
            c.wait = StartCoroutine(c.owner, nested, null);
        }
    }

    // null and anything else wait one frame; WaitForSeconds the clock; a Coroutine its end; WWW its answer.
    private static bool Ready(Coroutine c, bool endOfFrame)
    {
        if (c.wait is WaitForEndOfFrame || endOfFrame)
        {
            return c.wait is WaitForEndOfFrame && endOfFrame;
        }
        switch (c.wait)
        {
            case WaitForSeconds _:
                return c.stepFrame < frameCount && time + 1e-6 >= c.resumeAt;
            case Coroutine other:
                return other.done;
            case CustomYieldInstruction cy:
                return !cy.keepWaiting;
            default:
                return c.stepFrame < frameCount;
        }
    }

    private static void RunCoroutines(bool endOfFrame)
    {
        foreach (Coroutine c in coroutines.ToArray())
        {
            if (!c.done && (!c.owner.Alive || !c.owner.go.activeInHierarchy))
            {
                End(c);
            }
            else if (!c.done && Ready(c, endOfFrame))
            {
                Step(c);
            }
        }
    }
}

public class YieldInstruction
{
}

public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal string methodName;
    internal bool done;
    internal object wait;
    internal double resumeAt;
    internal int stepFrame;
}

public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

public sealed class WaitForEndOfFrame : YieldInstruction
{
}

public abstract class CustomYieldInstruction
{
    public abstract bool keepWaiting { get; }
}

public static class Time
{
    private static float scale = 1f;

    public static float time => (float)Engine.time;
    public static float deltaTime => Engine.deltaTime;
    public static float fixedDeltaTime => EngineHost.FrameStep;
    public static float unscaledTime => (float)Engine.unscaledTime;
    public static float unscaledDeltaTime => Engine.unscaledDeltaTime;
    public static float realtimeSinceStartup => (float)Engine.unscaledTime;
    public static int frameCount => Engine.frameCount;

    public static float timeScale
    {
        get => scale;
        set => scale = Math.Max(0f, value);
    }
}

public enum LogType
{
    Error,
    Assert,
    Warning,
    Log,
    Exception
}

public static class Debug
{
    private static void Write(LogType type, object message, string stack = "")
    {
        string text = message?.ToString() ?? "Null";
        (type == LogType.Log || type == LogType.Warning ? Console.Out : Console.Error).WriteLine(type == LogType.Log ? text : type + ": " + text);
        Application.RaiseLog(text, stack, type);
    }

    public static void Log(object message) => Write(LogType.Log, message);
    public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
    public static void LogWarning(object message) => Write(LogType.Warning, message);
    public static void LogError(object message) => Write(LogType.Error, message);
    public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
    public static void LogException(Exception exception) => Write(LogType.Exception, exception, exception.StackTrace ?? "");
}
