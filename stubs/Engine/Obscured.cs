// Stand-in for Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes): plain value
// wrappers with implicit conversions; JSON reads them as their plain values.
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace CodeStage.AntiCheat.ObscuredTypes;

internal interface IObscured<TSelf, TPlain> where TSelf : IObscured<TSelf, TPlain>
{
    static abstract TSelf Wrap(TPlain value);
}

[JsonConverter(typeof(ObscuredConverter<ObscuredInt, int>))]
public struct ObscuredInt : IObscured<ObscuredInt, int>
{
    private int value;

    static ObscuredInt IObscured<ObscuredInt, int>.Wrap(int v) => v;
    public static implicit operator ObscuredInt(int v) => new ObscuredInt { value = v };
    public static implicit operator int(ObscuredInt v) => v.value;
}

[JsonConverter(typeof(ObscuredConverter<ObscuredFloat, float>))]
public struct ObscuredFloat : IObscured<ObscuredFloat, float>
{
    private float value;

    static ObscuredFloat IObscured<ObscuredFloat, float>.Wrap(float v) => v;
    public static implicit operator ObscuredFloat(float v) => new ObscuredFloat { value = v };
    public static implicit operator float(ObscuredFloat v) => v.value;
    public override string ToString() => value.ToString();
}

internal sealed class ObscuredConverter<TSelf, TPlain> : JsonConverter<TSelf> where TSelf : IObscured<TSelf, TPlain>
{
    public override TSelf Read(ref Utf8JsonReader reader, Type t, JsonSerializerOptions options) => TSelf.Wrap(JsonSerializer.Deserialize<TPlain>(ref reader, options));
    public override void Write(Utf8JsonWriter writer, TSelf value, JsonSerializerOptions options) => throw new NotSupportedException();
}
