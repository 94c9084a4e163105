// The scene's part for the rush rating, the clan war map and the map zoom.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    /// <summary>
    /// The rating's column headers (tagged Detect, named after the server's columns), its pop-up,
    /// place and scroll, and the profile window; the clan war map's hex and castle prefabs and its
    /// fire; the map that PinchZoom scales.
    /// </summary>
    static partial void WireRatings()
    {
        RushRatingWindow rating = Get<RushRatingWindow>();
        foreach (string column in new[] { "rush_attacker_rating", "level", "rush_gold_grabbed_total", "rush_gold_grabbed_week" })
        {
            Child(column, rating.transform).gameObject.tag = "Detect";
        }
        rating.additionalPanel.SetActive(false);
        // The window sits below the screen's top bar; its list scrolls on its ScrollRect.
        rating.transform.localPosition = new Vector3(0, -40, 0);
        rating.SlideArea.onValueChanged.AddListener(rating.OnScroll);
        rating.CardPrefab.GetComponent<RushRatingCard>().List = rating;

        Interface ui = Get<Interface>();
        ui.ProfileName.transform.SetParent(ui.ProfileWindow.transform, false);
        ui.ProfileWindow.SetActive(false);

        MapController map = Get<MapController>();
        map.ClanHexPrefabs = new GameObject[4];
        for (int i = 0; i < map.ClanHexPrefabs.Length; i++)
        {
            GameObject hex = Prefab(typeof(Image));
            hex.name = "Hex" + i;
            hex.GetComponent<Image>().sprite = Sprite.Create(new Texture2D(216, 254), new Rect(0, 0, 216, 254), new Vector2(108, 120 + i));
            map.ClanHexPrefabs[i] = hex;
        }
        Storage storage = Get<Storage>();
        storage.ClanBuildings = new[] { Prefab(typeof(ClanBuilding)), Prefab(typeof(ClanBuilding)) };
        storage.ClanBuildings[0].name = "Fort";
        storage.ClanBuildings[1].name = "Castle";

        ClanWarIsland island = Get<ClanWarIsland>();
        Object.DestroyImmediate(island.WarFire);
        island.WarFire = EngineHost.CreatePrefab("WarFire");

        map.MapScroll.content = map.MapRoot;
        PinchZoom zoom = Get<PinchZoom>();
        zoom.ZoomObject = map.MapRoot.gameObject;
        zoom.ScrollObject = map.MapScroll;
        map.MapRoot.localScale = new Vector3(MapController.Scale, MapController.Scale, 1);
    }
}
