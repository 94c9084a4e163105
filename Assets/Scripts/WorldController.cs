/*
 * Builds the world from the static data and then marks which cities the player owns. Load copies
 * the islands and turns each static building into a BuildingInfo with its prices. SetOwned must
 * follow Load, because it clears every city's and building's ownership and rebuilds it from the
 * server's list. GetIsland and GetCity search these lists and return null for an unknown id.
 */
using System.Collections.Generic;

/// <summary>
/// The world from the static data: islands and their cities, with the player's captured ones.
/// </summary>
public class WorldController
{
    public static WorldController Instance = new WorldController();
    public static int IslandID = 1;

    public List<Island> Islands = new List<Island>();
    public List<BuildingInfo> Buildings = new List<BuildingInfo>();

    public int GetActiveIslandsCount()
    {
        return Islands.FindAll(i => i.Active).Count;
    }

    public Island GetIsland(int id)
    {
        return Islands.Find(i => i.ID == id);
    }

    public City GetCity(int cityID)
    {
        foreach (Island island in Islands)
        {
            // Islands are searched in order, and the first city with the id wins.
            City city = island.CityList.Find(c => c.ID == cityID);
            if (city != null)
                return city;
        }
        return null;
    }

    /// <summary>
    /// The islands, cities and buildings of the static data, nothing captured yet.
    /// </summary>
    public void Load(StaticData data)
    {
        Islands = new List<Island>(data.islands);
        // Cleared so that a second Load does not duplicate the building definitions.
        Buildings.Clear();
        foreach (StaticData.StaticBuilding b in data.buildings)
        {
            BuildingInfo info = new BuildingInfo();
            info.ID = b.ID;
            info.Name = b.Name;
            info.GoldReward = b.GoldReward;
            foreach (BuildingPrice price in b.prices)
            {
                info.AddPrice(price);
            }
            Buildings.Add(info);
        }
    }

    /// <summary>
    /// Marks the player's cities from the server's list of {id, buildings}.
    /// </summary>
    public void SetOwned(SimpleJSON.JSONNode cities)
    {
        foreach (BuildingInfo building in Buildings)
        {
            building.BuildingList.Clear();
        }
        // Everything is reset first, so a city missing from the new list ends up unowned; a null
        // list leaves every city unowned.
        foreach (Island island in Islands)
        {
            foreach (City city in island.CityList)
            {
                city.Owned = false;
                city.Buildings.Clear();
            }
        }
        for (int i = 0; cities != null && i < cities.Count; i++)
        {
            // Each city id from the server must belong to a city put in place by Load, and each
            // building id must match an entry in Buildings.
            City city = GetCity(cities[i]["id"].AsInt);
            city.Owned = true;
            foreach (SimpleJSON.JSONNode id in cities[i]["buildings"].AsArray)
            {
                city.Buildings.Add(id.AsInt);
                BuildingInfo building = Buildings.Find(b => b.ID == id.AsInt);
                building.AddBuilding(new CityBuilding { BuildingID = building.ID, CityDynamicID = city.ID });
            }
        }
    }
}
