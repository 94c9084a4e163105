// Stand-in for UnityEngine's platform services: PlayerPrefs (in memory), Resources (the host's
// folder), TextAsset, Application, SystemInfo and Social (the sign-in service).
using System;
using System.Collections.Generic;
using System.IO;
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
    public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
    public static void DeleteKey(string key) => values.Remove(key);
    internal static void DeleteAll() => values.Clear();
}

public class TextAsset : Object
{
    private readonly byte[] data;

    internal TextAsset(byte[] bytes) => data = bytes;

    public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
}

/// <summary>
/// Reads EngineHost.ResourcesPath: a TextAsset from path.json/.txt/.bytes/.xml/.csv; untyped, first
/// a ScriptableObject from path.asset.json or path.json naming its class in "$class". Cached by path.
/// </summary>
public static class Resources
{
    internal static readonly List<(string path, Object asset)> cache = new();

    public static Object Load(string path) => Load(path, typeof(Object));
    public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

    private static Object Load(string path, Type type)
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
        if (EngineHost.ResourcesPath is null)
        {
            return null;
        }
        string file = Path.Combine(EngineHost.ResourcesPath, path);
        foreach (string ext in type == typeof(Object) ? new[] { ".asset.json", ".json" } : new string[0])
        {
            if (File.Exists(file + ext) && ReadAsset(file + ext) is ScriptableObject so)
            {
                return so;
            }
        }
        foreach (string ext in new[] { ".json", ".txt", ".bytes", ".xml", ".csv" })
        {
            if (File.Exists(file + ext))
            {
                return new TextAsset(File.ReadAllBytes(file + ext));
            }
        }
        return null;
    }

    private static ScriptableObject ReadAsset(string file)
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
        if (doc.RootElement.ValueKind != JsonValueKind.Object || !doc.RootElement.TryGetProperty("$class", out JsonElement cls))
        {
            return null;
        }
        Type t = JsonUtility.FindType(cls.GetString());
        if (t is null)
        {
            Debug.LogError("Resources: the class '" + cls.GetString() + "' that " + file + " names was not found.");
            return null;
        }
        if (!typeof(ScriptableObject).IsAssignableFrom(t))
        {
            return null;
        }
        var so = (ScriptableObject)Activator.CreateInstance(t, true);
        JsonUtility.Overwrite(doc.RootElement, so);
        so.Wake();
        return so;
    }
}

public static class Application
{
    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public static event LogCallback logMessageReceived;

    internal static void RaiseLog(string text, string stack, LogType type) => logMessageReceived?.Invoke(text, stack, type);

    public static string persistentDataPath => EngineHost.PersistentDataPath;
    /// <summary>
    /// Always false in this stub; in Unity it is true when the player runs on a mobile platform.
    /// </summary>
    public static bool isMobilePlatform => false;
}

public static class SystemInfo
{
    /// <summary>
    /// Unity reads this identifier from the device; this stub makes it from the hash code of the
    /// machine name.
    /// </summary>
    public static string deviceUniqueIdentifier => "standin-" + ((uint)Environment.MachineName.GetHashCode()).ToString("x8");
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

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            id = "local-" + SystemInfo.deviceUniqueIdentifier;
            callback?.Invoke(true);
        }
    }
}
