/*
 * Describes one building type: its rewards, a price table keyed by a building count, and the
 * placed buildings of this type keyed by city dynamic ID. Both the price and the income depend on
 * how many buildings are placed.
 */
using System.Collections.Generic;

public class BuildingInfo
{
    public int ID;
    public string Name;
    public string Desc;
    public int GoldReward;
    public int CrystalReward;
    public int ExpReward;
    public int DustReward;
    public int QuestPoints;
    public int TrainingPoints;
    public int BuildingCount;
    public Dictionary<int, BuildingPrice> PriceList = new Dictionary<int, BuildingPrice>();
    public Dictionary<int, CityBuilding> BuildingList = new Dictionary<int, CityBuilding>();

    public void AddPrice(BuildingPrice price)
    {
        if (!PriceList.ContainsKey(price.Count))
        {
            PriceList.Add(price.Count, price);
        }
    }
    public BuildingPrice GetPrice()
    {
        // Picks the first price, in dictionary enumeration order, whose Count is at least the
        // number placed; e.g. entries 0, 2 and 5 with 3 placed give the entry for 5, and the
        // result is null if every entry is smaller.
        int currentBuildingCount = BuildingList.Count;

        foreach (var entry in PriceList)
        {
            if (currentBuildingCount <= entry.Value.Count)
            {
                return entry.Value;
            }
        }
        return null;
    }
    public void AddBuilding(CityBuilding build)
    {
        if (!BuildingList.ContainsKey(build.CityDynamicID))
        {
            BuildingList.Add(build.CityDynamicID, build);
        }
    }
    public bool HasBuildingInCity(int dynamic_city_id, out CityBuilding building)
    {
        if (BuildingList.ContainsKey(dynamic_city_id))
        {
            building = BuildingList[dynamic_city_id];
            return true;
        }
        else
        {
            building = null;
            return false;
        }

    }

    public bool HasBuildingInCity(int dynamic_city_id)
    {
        if (BuildingList.ContainsKey(dynamic_city_id))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public int GetBuildingCount()
    {
        // Reads the BuildingCount field, which this class does not update from BuildingList.
        return BuildingCount;
    }
    public int GetTotalIncome()
    {
        if (GoldReward > 0)
        {
           // E.g. 10 gold with 3 placed buildings gives 30.
           return GoldReward * BuildingList.Count;
        }
        return 0;
    }
}
