// Stand-in for UnityEngine's platform services: PlayerPrefs (in memory), Resources (the host's
// folder), TextAsset, Application, SystemInfo, Screen and Social (the sign-in service).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine;

public static class PlayerPrefs
{
    private static readonly Dictionary<string, object> values = new();

    public static void SetInt(string key, int value) => values[key] = value;
    public static void SetFloat(string key, float value) => values[key] = value;
    public static void SetString(string key, string value) => values[key] = value;
    public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
    public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
    public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
    public static bool HasKey(string key) => values.ContainsKey(key);
    public static void DeleteKey(string key) => values.Remove(key);
    public static void DeleteAll() => values.Clear();
    public static void Save()
    {
    }
}

public class TextAsset : Object
{
    private readonly byte[] data;

    public TextAsset(string text = "")
    {
        data = Encoding.UTF8.GetBytes(text ?? "");
    }

    internal TextAsset(byte[] bytes)
    {
        data = bytes;
    }

    public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
    public byte[] bytes => (byte[])data.Clone();
    public override string ToString() => text;
}

/// <summary>
/// Reads EngineHost.ResourcesPath: a TextAsset from path.json/.txt/.bytes; a ScriptableObject from
/// path.asset.json or a path.json whose object names its class in "$class", the rest being its
/// fields; sprites, prefabs and other engine assets are blank placeholders.
/// </summary>
public static class Resources
{
    internal static readonly List<(string path, Object asset)> cache = new();

    public static Object Load(string path) => Load(path, typeof(Object));
    public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

    /// <summary>The same asset for the same path, as the engine gives.</summary>
    public static Object Load(string path, Type type)
    {
        Object o = cache.Find(c => c.path == path && c.asset && type.IsInstanceOfType(c.asset)).asset;
        if (o is null && (o = LoadFile(path, type)) is not null)
        {
            o.name = Path.GetFileName(path);
            cache.Add((path, o));
        }
        return o;
    }

    private static Object LoadFile(string path, Type type)
    {
        string file = EngineHost.ResourcesPath is null ? null : Path.Combine(EngineHost.ResourcesPath, path);
        bool text = typeof(TextAsset).IsAssignableFrom(type), any = type == typeof(Object);
        bool asset = any || typeof(ScriptableObject).IsAssignableFrom(type);
        if (!(text || asset))
        {
            return Placeholder(type, Path.GetFileName(path));
        }
        foreach (string ext in file is not null && asset && !text ? new[] { ".asset.json", ".json" } : new string[0])
        {
            if (File.Exists(file + ext) && ReadAsset(file + ext, type) is ScriptableObject so)
            {
                return so;
            }
        }
        foreach (string ext in file is not null && (text || any) ? new[] { ".json", ".txt", ".bytes", ".xml", ".csv" } : new string[0])
        {
            if (File.Exists(file + ext))
            {
                return new TextAsset(File.ReadAllBytes(file + ext));
            }
        }
        // Engine-side assets (fonts and the like) are placeholders; the game's own assets need a file.
        return asset && !any && type.Assembly == typeof(Object).Assembly ? Placeholder(type, Path.GetFileName(path)) : null;
    }

    private static ScriptableObject ReadAsset(string file, Type wanted)
    {
        JsonDocument doc;
        try
        {
            doc = JsonDocument.Parse(File.ReadAllText(file), JsonUtility.DocOptions);
        }
        catch (JsonException)
        {
            return null;
        }
        using var owned = doc;
        Type t = wanted == typeof(Object) || wanted.IsAbstract ? null : wanted;
        if (doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty("$class", out JsonElement cls))
        {
            t = JsonUtility.FindType(cls.GetString());
            if (t is null)
            {
                Debug.LogError("Resources: the class '" + cls.GetString() + "' that " + file + " names was not found.");
            }
        }
        if (t is null || !typeof(ScriptableObject).IsAssignableFrom(t) || !wanted.IsAssignableFrom(t))
        {
            return null;
        }
        var so = (ScriptableObject)Activator.CreateInstance(t, true);
        JsonUtility.Overwrite(doc.RootElement, so);
        so.Wake();
        return so;
    }

    /// <summary>A blank asset of the type: a prefab not in the scene, an empty sprite, clip or the like.</summary>
    internal static Object Placeholder(Type type, string name)
    {
        if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
        {
            var g = new GameObject(name, true);
            return type == typeof(GameObject) ? g : g.AddComponent(type);
        }
        Object o = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
        o.name = name;
        return o;
    }
}

public enum RuntimePlatform
{
    OSXPlayer = 1,
    WindowsPlayer = 2,
    IPhonePlayer = 8,
    Android = 11,
    LinuxPlayer = 13
}

public static class Application
{
    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public static event LogCallback logMessageReceived;

    internal static void RaiseLog(string text, string stack, LogType type) => logMessageReceived?.Invoke(text, stack, type);

    public static string persistentDataPath => EngineHost.PersistentDataPath;
    public static string dataPath => AppContext.BaseDirectory;
    public static bool isMobilePlatform => false;
    public static bool isEditor => false;
    public static string version => "1.0";
    public static int targetFrameRate { get; set; } = -1;

    public static RuntimePlatform platform => RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer
        : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

    public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

    public static void Quit()
    {
        Debug.Log("Application.Quit");
        EngineHost.QuitRequested = true;
    }
}

public static class SystemInfo
{
    public static string deviceUniqueIdentifier => "standin-" + ((uint)Environment.MachineName.GetHashCode()).ToString("x8");
    public static string deviceModel => "Stand-in PC";
    public static string operatingSystem => RuntimeInformation.OSDescription;
}

public static class Screen
{
    public static int width { get; private set; } = 1080;
    public static int height { get; private set; } = 1920;

    public static void SetResolution(int w, int h, bool fullscreen)
    {
        width = w;
        height = h;
    }
}

/// <summary>The sign-in service: Authenticate always succeeds with a local id.</summary>
public static class Social
{
    private static LocalUser user = new();

    public static SocialPlatforms.ILocalUser localUser => user;

    internal static void Reset() => user = new LocalUser();

    private sealed class LocalUser : SocialPlatforms.ILocalUser
    {
        public bool authenticated { get; private set; }
        public string id { get; private set; } = "0";
        public string userName { get; private set; } = "";

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            id = "local-" + SystemInfo.deviceUniqueIdentifier;
            userName = "LocalPlayer";
            callback?.Invoke(true);
        }
    }
}
