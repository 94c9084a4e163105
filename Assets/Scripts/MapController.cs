using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The island map: its zoom and scroll, the city objects on it and the clan war map's hexes.
/// </summary>
public class MapController : MonoBehaviour
{
    public static MapController Instance;
    public static float Scale = 0.55f;

    public ScrollRect MapScroll;
    public RectTransform MapRoot;
    public Vector2 MapSize = new Vector2(4000, 2600);
    public Vector2 ViewSize = new Vector2(1280, 720);
    public List<Building> Cities = new List<Building>();
    public GameObject[] ClanHexPrefabs;

    void Awake()
    {
        Instance = this;
        ServerController.OnMapUpdated += UpdateCities;
    }

    /// <summary>
    /// Keeps the scaled map covering the view: its position is clamped to half the overhang.
    /// </summary>
    public void NormalizeMapPosition()
    {
        float maxX = Mathf.Max(0, (MapSize.x * Scale - ViewSize.x) / 2);
        float maxY = Mathf.Max(0, (MapSize.y * Scale - ViewSize.y) / 2);
        Vector3 pos = MapRoot.localPosition;
        MapRoot.localPosition = new Vector3(Mathf.Clamp(pos.x, -maxX, maxX), Mathf.Clamp(pos.y, -maxY, maxY), pos.z);
    }

    /// <summary>
    /// Shows the city objects of the player's current island and hides the others.
    /// </summary>
    public void UpdateCities()
    {
        foreach (Building building in Cities)
        {
            City city = WorldController.Instance.GetCity(building.CityID);
            building.gameObject.SetActive(city != null && city.IslandID == Player.Instance.GetCurrentIsland());
        }
    }

    public Building getCity(int cityID)
    {
        return Cities.Find(b => b.CityID == cityID);
    }

    /// <summary>
    /// Scrolls the map so the city stands in the middle of the view.
    /// </summary>
    public void MoveToBuilding(Building building)
    {
        Vector3 pos = building.transform.localPosition;
        MapRoot.localPosition = new Vector3(-pos.x * Scale, -pos.y * Scale, 0);
        NormalizeMapPosition();
    }

    public void MoveToFirstCity()
    {
        if (Cities.Count > 0)
            MoveToBuilding(Cities[0]);
    }

    public void MoveToFirstCaptured()
    {
        Building captured = Cities.Find(b => WorldController.Instance.GetCity(b.CityID) != null && WorldController.Instance.GetCity(b.CityID).Owned);
        if (captured != null)
            MoveToBuilding(captured);
    }

    public GameObject GetClanMapHex(int hexType)
    {
        return ClanHexPrefabs[hexType % ClanHexPrefabs.Length];
    }

    public void EnableScroll()
    {
        MapScroll.enabled = true;
    }

    public void DisableScroll()
    {
        MapScroll.enabled = false;
    }
}
