using System;
using System.Collections.Generic;

/// <summary>
/// A city of an island: its income, whether the player owns it and the buildings in it.
/// </summary>
[Serializable]
public class City
{
    public int ID;
    public int IslandID;
    public string Name;
    public int Gold;
    public bool Owned;
    public List<int> Buildings = new List<int>();

    public int GetBuildingCount()
    {
        return Buildings.Count;
    }
}
