/// <summary>
/// A building standing in one city.
/// </summary>
public class CityBuilding
{
    public int BuildingID;
    public int CityDynamicID;
}
