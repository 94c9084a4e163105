// Stand-in for SimpleJSON (JSONNode, JSONArray, JSONClass, JSONData): a dynamic JSON tree whose
// parsing and writing are handed on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON;

internal enum Kind
{
    Array,
    Object,
    String,
    Number,
    Boolean,
    Null,
    Missing
}

/// <summary>
/// A node. A missing key or index gives a node that equals null, reads as "" / 0 / false /
/// empty array, and adds itself to its parent when a value is set on it.
/// </summary>
public abstract class JSONNode : IEnumerable<KeyValuePair<string, JSONNode>>
{
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    internal abstract Kind Tag { get; }

    public virtual JSONNode this[string key]
    {
        get => new JSONLazyCreator(this, key);
        set => Add(key, value);
    }

    public virtual JSONNode this[int index]
    {
        get => new JSONLazyCreator(this, null);
        set => Add(null, value);
    }

    public virtual string Value
    {
        get => "";
        set => Set(value, Kind.String);
    }

    public virtual int Count => 0;
    public virtual JSONArray AsArray => this as JSONArray;
    public virtual JSONClass AsObject => this as JSONClass;

    public virtual void Add(string key, JSONNode item)
    {
    }

    public void Add(JSONNode item) => Add(null, item);

    public int AsInt
    {
        get => (int)AsDouble;
        set => Set(value.ToString(Inv), Kind.Number);
    }

    public float AsFloat
    {
        get => (float)AsDouble;
        set => Set(value.ToString("R", Inv), Kind.Number);
    }

    public double AsDouble
    {
        get => double.TryParse(Value, NumberStyles.Float, Inv, out double d) ? d : Value == "true" ? 1d : 0d;
        set => Set(value.ToString("R", Inv), Kind.Number);
    }

    public bool AsBool
    {
        get => bool.TryParse(Value, out bool b) ? b : AsDouble != 0d;
        set => Set(value ? "true" : "false", Kind.Boolean);
    }

    internal virtual void Set(string text, Kind kind)
    {
    }

    public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator() => Pairs().GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    internal virtual IEnumerable<KeyValuePair<string, JSONNode>> Pairs() => Enumerable.Empty<KeyValuePair<string, JSONNode>>();

    /// <summary>The node as JSON text.</summary>
    public override string ToString()
    {
        using var ms = new MemoryStream();
        using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
        {
            WriteTo(w);
        }
        return Encoding.UTF8.GetString(ms.ToArray());
    }

    internal abstract void WriteTo(Utf8JsonWriter w);

    public static JSONNode Parse(string json)
    {
        try
        {
            using JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            return From(doc.RootElement);
        }
        catch (JsonException ex)
        {
            throw new Exception("JSON Parse: " + ex.Message, ex);
        }
    }

    private static JSONNode From(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                var o = new JSONClass();
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    o.Add(p.Name, From(p.Value));
                }
                return o;
            case JsonValueKind.Array:
                var a = new JSONArray();
                foreach (JsonElement item in e.EnumerateArray())
                {
                    a.Add(From(item));
                }
                return a;
            case JsonValueKind.String:
                return new JSONData(e.GetString());
            case JsonValueKind.Number:
                return new JSONData(e.GetRawText(), Kind.Number);
            case JsonValueKind.True:
            case JsonValueKind.False:
                return new JSONData(e.GetRawText(), Kind.Boolean);
            default:
                return new JSONData("", Kind.Null);
        }
    }

    public static implicit operator JSONNode(string s) => s == null ? null : new JSONData(s);
    public static implicit operator string(JSONNode d) => d == null ? null : d.Value;
    public static implicit operator JSONNode(KeyValuePair<string, JSONNode> pair) => pair.Value;

    private bool IsNull => Tag == Kind.Null || Tag == Kind.Missing;

    public static bool operator ==(JSONNode a, object b)
    {
        if (a is null || b is null)
        {
            return (a is null || a.IsNull) && (b is null || (b is JSONNode n && n.IsNull));
        }
        if (ReferenceEquals(a, b))
        {
            return true;
        }
        return a is JSONData && (b is string s ? a.Value == s : b is JSONData d && a.Value == d.Value);
    }

    public static bool operator !=(JSONNode a, object b) => !(a == b);
    public override bool Equals(object obj) => this == obj;
    public override int GetHashCode() => base.GetHashCode();
}

public class JSONArray : JSONNode
{
    private readonly List<JSONNode> list = new();

    internal override Kind Tag => Kind.Array;

    public override JSONNode this[int index]
    {
        get => index >= 0 && index < list.Count ? list[index] : new JSONLazyCreator(this, null);
        set
        {
            if (index >= 0 && index < list.Count) list[index] = value ?? new JSONData("", Kind.Null); else Add(null, value);
        }
    }

    public override int Count => list.Count;
    public override void Add(string key, JSONNode item) => list.Add(item ?? new JSONData("", Kind.Null));
    internal override IEnumerable<KeyValuePair<string, JSONNode>> Pairs() => list.Select(n => new KeyValuePair<string, JSONNode>(null, n)).ToArray();

    internal override void WriteTo(Utf8JsonWriter w)
    {
        w.WriteStartArray();
        list.ForEach(n => n.WriteTo(w));
        w.WriteEndArray();
    }
}

public class JSONClass : JSONNode
{
    private readonly List<KeyValuePair<string, JSONNode>> items = new();

    internal override Kind Tag => Kind.Object;

    private int IndexOf(string key) => items.FindIndex(p => p.Key == key);

    public override JSONNode this[string key]
    {
        get => IndexOf(key) is int i && i >= 0 ? items[i].Value : new JSONLazyCreator(this, key);
        set => Add(key, value);
    }

    public override JSONNode this[int index]
    {
        get => index >= 0 && index < items.Count ? items[index].Value : new JSONLazyCreator(this, null);
        set => Add(index >= 0 && index < items.Count ? items[index].Key : null, value);
    }

    public override int Count => items.Count;

    public override void Add(string key, JSONNode item)
    {
        var pair = new KeyValuePair<string, JSONNode>(key ?? Guid.NewGuid().ToString(), item ?? new JSONData("", Kind.Null));
        int i = IndexOf(pair.Key);
        if (i >= 0) items[i] = pair; else items.Add(pair);
    }

    internal override IEnumerable<KeyValuePair<string, JSONNode>> Pairs() => items.ToArray();

    internal override void WriteTo(Utf8JsonWriter w)
    {
        w.WriteStartObject();
        foreach (var p in items)
        {
            w.WritePropertyName(p.Key);
            p.Value.WriteTo(w);
        }
        w.WriteEndObject();
    }
}

/// <summary>A string, number, boolean or null value; Value is its text.</summary>
public class JSONData : JSONNode
{
    private string text;
    private Kind kind;

    public JSONData(string value) : this(value, Kind.String)
    {
    }

    internal JSONData(string value, Kind kind)
    {
        text = value ?? "";
        this.kind = kind;
    }

    internal override Kind Tag => kind;

    public override string Value
    {
        get => text;
        set => Set(value, Kind.String);
    }

    internal override void Set(string value, Kind k)
    {
        text = value ?? "";
        kind = k;
    }

    internal override void WriteTo(Utf8JsonWriter w)
    {
        switch (kind)
        {
            case Kind.Number:
                w.WriteRawValue(text);
                break;
            case Kind.Boolean:
                w.WriteBooleanValue(text == "true");
                break;
            case Kind.Null:
                w.WriteNullValue();
                break;
            default:
                w.WriteStringValue(text);
                break;
        }
    }
}

internal sealed class JSONLazyCreator : JSONNode
{
    private JSONNode parent;
    private readonly string key;

    public JSONLazyCreator(JSONNode parent, string key)
    {
        this.parent = parent;
        this.key = key;
    }

    internal override Kind Tag => Kind.Missing;
    public override JSONArray AsArray => new JSONArray();
    public override JSONClass AsObject => new JSONClass();

    private T Attach<T>(T node) where T : JSONNode
    {
        parent?.Add(key, node);
        parent = null;
        return node;
    }

    public override JSONNode this[int index]
    {
        get => new JSONLazyCreator(this, null);
        set => Attach(new JSONArray()).Add(value);
    }

    public override JSONNode this[string k]
    {
        get => new JSONLazyCreator(this, k);
        set => Attach(new JSONClass()).Add(k, value);
    }

    public override void Add(string k, JSONNode item)
    {
        if (k == null) Attach(new JSONArray()).Add(item); else Attach(new JSONClass()).Add(k, item);
    }

    internal override void Set(string value, Kind kind) => Attach(new JSONData(value, kind));
    internal override void WriteTo(Utf8JsonWriter w) => w.WriteNullValue();
}
