using System;
using System.Collections.Generic;

/// <summary>
/// An island with its cities; opened once the player stands on it or owns a city there.
/// </summary>
[Serializable]
public class Island
{
    public int ID;
    public string IslandName;
    public bool Active;
    public List<City> CityList = new List<City>();

    public int GetCapturedCount()
    {
        return CityList.FindAll(c => c.Owned).Count;
    }

    public bool IsCaptured()
    {
        return CityList.Count > 0 && GetCapturedCount() == CityList.Count;
    }

    public bool IsOpenedIsland()
    {
        return ID == Player.Instance.GetCurrentIsland() || GetCapturedCount() > 0;
    }
}
