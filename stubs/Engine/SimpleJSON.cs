// Stand-in for SimpleJSON (JSONNode, JSONArray, JSONClass): a JSON tree, read only, whose parsing
// and writing are handed on to System.Text.Json.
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

/// <summary>
/// A node. A missing key or index gives a node that equals null and reads as "" / 0 / false /
/// empty array.
/// </summary>
public abstract class JSONNode : IEnumerable<KeyValuePair<string, JSONNode>>
{
    public virtual JSONNode this[string key] => new JSONMissing();
    public virtual JSONNode this[int index] => new JSONMissing();
    public virtual string Value => "";
    public virtual int Count => 0;
    public virtual JSONArray AsArray => this as JSONArray;
    public virtual JSONClass AsObject => this as JSONClass;
    public int AsInt => (int)AsDouble;
    public float AsFloat => (float)AsDouble;
    /// <summary>
    /// Text that is neither a boolean nor a number reads as false here, and "0" reads as false;
    /// SimpleJSON's own AsBool gives true for any non-empty text that bool.TryParse rejects.
    /// </summary>
    public bool AsBool => bool.TryParse(Value, out bool b) ? b : AsDouble != 0d;
    private double AsDouble => double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : Value == "true" ? 1d : 0d;
    internal virtual bool IsNull => false;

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
                    a.list.Add(From(item));
                }
                return a;
            default:
                return new JSONData(e);
        }
    }

    public static implicit operator string(JSONNode d) => d == null ? null : d.Value;
    public static implicit operator JSONNode(KeyValuePair<string, JSONNode> pair) => pair.Value;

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
    internal readonly List<JSONNode> list = new();

    public override JSONNode this[int index] => index >= 0 && index < list.Count ? list[index] : new JSONMissing();
    public override int Count => list.Count;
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

    private int IndexOf(string key) => items.FindIndex(p => p.Key == key);

    public override JSONNode this[string key] => IndexOf(key) is int i && i >= 0 ? items[i].Value : new JSONMissing();
    public override JSONNode this[int index] => index >= 0 && index < items.Count ? items[index].Value : new JSONMissing();
    public override int Count => items.Count;

    // A repeated key keeps its first place and takes the last value.
    internal void Add(string key, JSONNode item)
    {
        var pair = new KeyValuePair<string, JSONNode>(key, item);
        int i = IndexOf(key);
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
internal sealed class JSONData : JSONNode
{
    private readonly JsonValueKind kind;
    private readonly string text;

    public JSONData(JsonElement e)
    {
        kind = e.ValueKind;
        text = kind == JsonValueKind.String ? e.GetString() : kind == JsonValueKind.Null ? "" : e.GetRawText();
    }

    public override string Value => text;
    internal override bool IsNull => kind == JsonValueKind.Null;

    internal override void WriteTo(Utf8JsonWriter w)
    {
        switch (kind)
        {
            case JsonValueKind.String:
                w.WriteStringValue(text);
                break;
            case JsonValueKind.Null:
                w.WriteNullValue();
                break;
            default:
                w.WriteRawValue(text);
                break;
        }
    }
}

internal sealed class JSONMissing : JSONNode
{
    public override JSONArray AsArray => new JSONArray();
    public override JSONClass AsObject => new JSONClass();
    internal override bool IsNull => true;
    internal override void WriteTo(Utf8JsonWriter w) => w.WriteNullValue();
}
