using System;

/// <summary>
/// The price of a building while fewer than Count stand.
/// </summary>
[Serializable]
public class BuildingPrice
{
    public int Count;
    public int Gold;
}
