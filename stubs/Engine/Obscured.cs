// Stand-in for Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes): plain value
// wrappers with implicit conversions; JSON reads and writes them as their plain values.
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace CodeStage.AntiCheat.ObscuredTypes;

internal interface IObscured<TSelf, TPlain> where TSelf : IObscured<TSelf, TPlain>
{
    TPlain Plain { get; }
    static abstract TSelf Wrap(TPlain value);
}

[Serializable]
[JsonConverter(typeof(ObscuredConverter<ObscuredInt, int>))]
public struct ObscuredInt : IObscured<ObscuredInt, int>, IEquatable<ObscuredInt>, IComparable<ObscuredInt>
{
    private int value;

    int IObscured<ObscuredInt, int>.Plain => value;
    static ObscuredInt IObscured<ObscuredInt, int>.Wrap(int v) => v;
    public static implicit operator ObscuredInt(int v) => new ObscuredInt { value = v };
    public static implicit operator int(ObscuredInt v) => v.value;
    public static ObscuredInt operator ++(ObscuredInt v) => v.value + 1;
    public static ObscuredInt operator --(ObscuredInt v) => v.value - 1;
    public bool Equals(ObscuredInt o) => value == o.value;
    public int CompareTo(ObscuredInt o) => value.CompareTo(o.value);
    public override bool Equals(object o) => o is ObscuredInt v && v.value == value;
    public override int GetHashCode() => value;
    public override string ToString() => value.ToString();
    public string ToString(string format) => value.ToString(format);
}

[Serializable]
[JsonConverter(typeof(ObscuredConverter<ObscuredFloat, float>))]
public struct ObscuredFloat : IObscured<ObscuredFloat, float>, IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>
{
    private float value;

    float IObscured<ObscuredFloat, float>.Plain => value;
    static ObscuredFloat IObscured<ObscuredFloat, float>.Wrap(float v) => v;
    public static implicit operator ObscuredFloat(float v) => new ObscuredFloat { value = v };
    public static implicit operator float(ObscuredFloat v) => v.value;
    public bool Equals(ObscuredFloat o) => value.Equals(o.value);
    public int CompareTo(ObscuredFloat o) => value.CompareTo(o.value);
    public override bool Equals(object o) => o is ObscuredFloat v && v.value.Equals(value);
    public override int GetHashCode() => value.GetHashCode();
    public override string ToString() => value.ToString();
    public string ToString(string format) => value.ToString(format);
}

[Serializable]
[JsonConverter(typeof(ObscuredConverter<ObscuredBool, bool>))]
public struct ObscuredBool : IObscured<ObscuredBool, bool>, IEquatable<ObscuredBool>
{
    private bool value;

    bool IObscured<ObscuredBool, bool>.Plain => value;
    static ObscuredBool IObscured<ObscuredBool, bool>.Wrap(bool v) => v;
    public static implicit operator ObscuredBool(bool v) => new ObscuredBool { value = v };
    public static implicit operator bool(ObscuredBool v) => v.value;
    public bool Equals(ObscuredBool o) => value == o.value;
    public override bool Equals(object o) => o is ObscuredBool v && v.value == value;
    public override int GetHashCode() => value.GetHashCode();
    public override string ToString() => value.ToString();
}

internal sealed class ObscuredConverter<TSelf, TPlain> : JsonConverter<TSelf> where TSelf : IObscured<TSelf, TPlain>
{
    public override TSelf Read(ref Utf8JsonReader reader, Type t, JsonSerializerOptions options) => TSelf.Wrap(JsonSerializer.Deserialize<TPlain>(ref reader, options));
    public override void Write(Utf8JsonWriter writer, TSelf value, JsonSerializerOptions options) => JsonSerializer.Serialize(writer, value.Plain, options);
}
