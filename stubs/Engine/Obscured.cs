// Stand-in for Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes): plain value
// wrappers with implicit conversions.

namespace CodeStage.AntiCheat.ObscuredTypes;

public struct ObscuredInt
{
    private int value;

    public static implicit operator ObscuredInt(int v) => new ObscuredInt { value = v };
    public static implicit operator int(ObscuredInt v) => v.value;
}

public struct ObscuredFloat
{
    private float value;

    public static implicit operator ObscuredFloat(float v) => new ObscuredFloat { value = v };
    public static implicit operator float(ObscuredFloat v) => v.value;
    public override string ToString() => value.ToString();
}
