/// <summary>
/// Plain mutable record of three public integers (type, X, Y) with no behavior.
/// </summary>
public class HexInfo{
	public int HexType;
	public int X;
	public int Y;
}
