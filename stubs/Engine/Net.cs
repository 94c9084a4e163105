// Stand-in for UnityEngine's WWW/WWWForm (a real HTTP request through HttpClient) and JsonUtility
// (handed on to System.Text.Json under Unity's rules: public and [SerializeField] fields only).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Threading.Tasks;

namespace UnityEngine;

public sealed class WWWForm
{
    internal readonly List<KeyValuePair<string, string>> fields = new();

    public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
    public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
}

/// <summary>An HTTP request (GET, or a form POST) started at construction; a coroutine yielding it resumes once it is done.</summary>
public class WWW
{
    private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
    private static readonly List<Task> inflight = new();
    internal volatile bool done;
    private byte[] data = new byte[0];
    private string errorText;
    /// <summary>
    /// Unity's WWW decodes JPG or PNG bytes into the texture it returns, but this stub never puts
    /// the downloaded data into tex.
    /// </summary>
    private Texture2D tex;

    public WWW(string url, WWWForm form = null)
    {
        HttpContent content = form is null ? null : new FormUrlEncodedContent(form.fields);
        lock (inflight)
        {
            inflight.Add(Task.Run(() => Send(url, content)));
            Started++;
        }
    }

    private async Task Send(string url, HttpContent content)
    {
        try
        {
            using var request = new HttpRequestMessage(content is null ? HttpMethod.Get : HttpMethod.Post, url) { Content = content };
            using HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false);
            data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
            errorText = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
        }
        catch (Exception ex)
        {
            errorText = ex is TaskCanceledException ? "Request timeout" : ex.InnerException?.Message ?? ex.Message;
        }
        finally
        {
            done = true;
        }
    }

    private static Task[] Running()
    {
        lock (inflight)
        {
            inflight.RemoveAll(t => t.IsCompleted);
            return inflight.ToArray();
        }
    }

    internal static int Pending => Running().Length;
    internal static int Started;
    internal static void AwaitAll(float timeoutSeconds) => Task.WaitAll(Running(), TimeSpan.FromSeconds(timeoutSeconds));

    public string error => done ? errorText : null;
    public byte[] bytes => done ? data : new byte[0];
    public string text => done ? Encoding.UTF8.GetString(data).TrimStart('\uFEFF') : "";

    /// <summary>A blank texture: nothing is decoded.</summary>
    public Texture2D texture => tex ??= new Texture2D(2, 2);
}

public static class JsonUtility
{
    internal static readonly JsonDocumentOptions DocOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

    internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions
    {
        IncludeFields = true,
        AllowTrailingCommas = true,
        ReadCommentHandling = JsonCommentHandling.Skip,
        TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UnityFields } }
    };

    public static T FromJson<T>(string json) => (T)(string.IsNullOrEmpty(json) ? null : JsonSerializer.Deserialize(json, typeof(T), Options));

    /// <summary>Sets each field the JSON object names; the others keep their values.</summary>
    internal static void Overwrite(JsonElement root, object target)
    {
        foreach (JsonProperty p in root.EnumerateObject())
        {
            FieldInfo f = Fields(target.GetType()).FirstOrDefault(x => x.Name == p.Name);
            f?.SetValue(target, p.Value.Deserialize(f.FieldType, Options));
        }
    }

    /// <summary>A type by full or short name, from every loaded assembly.</summary>
    internal static Type FindType(string name)
    {
        Type found = null;
        foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
        {
            try
            {
                found ??= a.GetType(name) ?? a.GetTypes().FirstOrDefault(t => t.Name == name);
            }
            catch (ReflectionTypeLoadException)
            {
            }
        }
        return found;
    }

    private static IEnumerable<FieldInfo> Fields(Type type)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = type; t is not null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(flags))
            {
                if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                {
                    yield return f;
                }
            }
        }
    }

    // Drops properties, [NonSerialized] fields and engine-object references; adds [SerializeField] private fields.
    private static void UnityFields(JsonTypeInfo info)
    {
        if (info.Kind != JsonTypeInfoKind.Object)
        {
            return;
        }
        Type type = info.Type;
        if (info.CreateObject is null && type.IsClass && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) is null)
        {
            // Unity fills objects without calling a constructor that takes arguments.
            info.CreateObject = () => type.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, Type.EmptyTypes) is ConstructorInfo c ? c.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }
        for (int i = info.Properties.Count - 1; i >= 0; i--)
        {
            JsonPropertyInfo p = info.Properties[i];
            if (!(p.AttributeProvider is FieldInfo f) || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Object).IsAssignableFrom(p.PropertyType))
            {
                info.Properties.RemoveAt(i);
            }
        }
        foreach (FieldInfo f in Fields(info.Type).Where(f => !f.IsPublic && !typeof(Object).IsAssignableFrom(f.FieldType)))
        {
            JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
            p.Get = f.GetValue;
            p.Set = f.SetValue;
            info.Properties.Add(p);
        }
    }
}
