using System;

/// <summary>
/// The clan war map: its size, the hex type of every cell (row by row) and its cities.
/// </summary>
[Serializable]
public class MapStructure
{
    public int Width;
    public int Height;
    public int[] Hexes;
    public CityInfo[] Cities;

    public HexInfo GetHex(int x, int y)
    {
        HexInfo hex = new HexInfo();
        hex.X = x;
        hex.Y = y;
        hex.HexType = Hexes[y * Width + x];
        return hex;
    }

    public int GetCityCount()
    {
        return Cities.Length;
    }

    public CityInfo GetCityWithIndex(int index)
    {
        return index >= 0 && index < Cities.Length ? Cities[index] : null;
    }
}
