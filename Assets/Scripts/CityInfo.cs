/// <summary>
/// Plain mutable record of four public integers (type, X, Y, ID) with no behavior.
/// </summary>
public class CityInfo{
	public int CityType;
	public int X;
	public int Y;
	public int CityID;
}
