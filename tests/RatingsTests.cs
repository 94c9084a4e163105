/*
 * Drives the rating window, the clan war map and the map zoom, and checks what they show.
 * TestScene.Run sends a command such as point, click, move or open to a named object, and
 * TestScene.Show returns that object's tree as lines of the form path: value, which the assertions
 * search. Each test first calls TestScene.Start; the clan war test keeps the GameServer it returns
 * so it can advance its clock.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RatingsTests
{
    [Fact]
    public void RushRatingSortsByTheColumnUnderThePointerAndOpensAProfile()
    {
        TestScene.Start();
        TestScene.Open<RushRatingWindow>();
        // Sort acts on the column under the pointer, so pointing at the list instead of a header
        // and sorting leaves no RushRatingCard in the window.
        TestScene.Run("point", "RushRatingWindow/SlideObject");
        TestScene.Run("click", "RushRatingWindow", "pressSort");
        Assert.DoesNotContain("RushRatingCard", TestScene.Show("RushRatingWindow"));

        TestScene.Run("point", "RushRatingWindow/level");
        TestScene.Run("click", "RushRatingWindow", "pressSort");
        string list = TestScene.Show("RushRatingWindow/SlideObject");
        // Each card prints one rank line, so counting those lines counts the cards.
        Assert.Equal(6, list.Split('\n').Count(l => l.Contains("/rank: ")));
        // Carriage returns are dropped so the top card's consecutive rank 1, level 9 and Hakon
        // lines match on any platform.
        Assert.Contains("(Clone)/rank: 1\nRushRatingWindow/SlideObject/RushRatingCard(Clone)/level: 9\nRushRatingWindow/SlideObject/RushRatingCard(Clone)/name: Hakon", list.Replace("\r", ""));

        TestScene.Run("point", "RushRatingWindow/rush_gold_grabbed_total");
        TestScene.Run("click", "RushRatingWindow", "pressSort");
        // After sorting by total gold grabbed, the top card is read directly: Selene, 73500, and
        // no visible clan.
        RushRatingCard first = Scene.Get<RushRatingWindow>().SlideObject.transform.GetChild(0).GetComponent<RushRatingCard>();
        Assert.Equal("Selene", first.name.text);
        Assert.Equal("73500", first.total_grabbed.text);
        Assert.False(first.clan.gameObject.activeSelf);
        Assert.Equal(6, Scene.Get<RushRatingWindow>().SlideObject.transform.childCount);

        // Scrolled past its end, the list stops at its bottom marker.
        RushRatingWindow rating = Scene.Get<RushRatingWindow>();
        // The list is first moved 100 along y, so the check after setting the scroll position sees
        // it held at bottomMax.
        TestScene.Run("move", "RushRatingWindow/SlideObject", "0", "100", "0");
        rating.SlideArea.verticalNormalizedPosition = 0.5f;
        Assert.Equal(rating.bottomMax.position, rating.SlideObject.transform.position);

        // Pressing a card opens the side panel, and OpenProfile closes it and loads that player's
        // profile.
        first.OnPress();
        Assert.True(RushRatingWindow.Instance.additionalPanel.activeSelf);
        TestScene.Run("click", "RushRatingWindow", "OpenProfile");
        Assert.False(RushRatingWindow.Instance.additionalPanel.activeSelf);
        Assert.Contains("ProfileName: Selene", TestScene.Show("Interface/ProfileWindow"));

        // The gold column is refused with a message instead of being sorted.
        TestScene.Run("click", "RushRatingWindow", "sorted", "gold");
        Assert.Contains("MessageLabel: The rating cannot be sorted by this column.", TestScene.Show("Interface/MessageWindow"));
    }

    /// <summary>
    /// Passing true includes inactive castles, so hidden ones are still found.
    /// </summary>
    private static ClanBuilding[] Castles()
    {
        return Scene.Get<ClanWarIsland>().MapRootObject.GetComponentsInChildren<ClanBuilding>(true);
    }

    /// <summary>
    /// First throws when no castle has the ID, and an inactive castle reports Hidden whatever its
    /// Status holds.
    /// </summary>
    private static CastleStatus StatusOf(int cityID)
    {
        ClanBuilding castle = Castles().First(c => c.CityID == cityID);
        return castle.gameObject.activeSelf ? castle.Status : CastleStatus.Hidden;
    }

    [Fact]
    public void ClanWarMapShowsTheWarAndFollowsItsEnd()
    {
        GameServer server = TestScene.Start();
        TestScene.Run("open", "ClanWarIsland");
        ClanWarIsland island = Scene.Get<ClanWarIsland>();

        // The seeded war gives 25 hex tiles and 13 castles: city 2 under attack with a fire
        // effect, 1, 3 and 4 captured, 8 to 11 enemy, the rest hidden, and an income of 150.
        Assert.Equal(25, island.MapRootObject.GetComponentsInChildren<UnityEngine.UI.Image>(true).Count(i => i.name.StartsWith("Hex_")));
        Assert.Equal(13, Castles().Length);
        Assert.Equal(CastleStatus.UnderAttack, StatusOf(2));
        Assert.NotNull(Castles().First(c => c.CityID == 2).transform.Find("WarFire(Clone)"));
        Assert.All(new[] { 1, 3, 4 }, id => Assert.Equal(CastleStatus.Captured, StatusOf(id)));
        Assert.All(new[] { 8, 9, 10, 11 }, id => Assert.Equal(CastleStatus.Enemy, StatusOf(id)));
        Assert.All(new[] { 5, 6, 7, 12, 13 }, id => Assert.Equal(CastleStatus.Hidden, StatusOf(id)));
        Assert.Equal(150, ClanController.Instance.Income);

        // Set to x 500, the map is expected at (124, -13, 0) after 0.2 of engine time.
        island.MapRootObject.localPosition = new Vector3(500, 0, 0);
        EngineHost.Tick(0.2f);
        Assert.Equal(new Vector3(124, -13, 0), island.MapRootObject.localPosition);

        // Once the clock moves on 86400 and the tax call runs, cities 2 and 8 are hidden and city
        // 4 stays captured.
        server.AdvanceTime(86400);
        TestScene.Run("click", "ServerController", "GetServerTax");
        Assert.Equal(CastleStatus.Hidden, StatusOf(2));
        Assert.Equal(CastleStatus.Captured, StatusOf(4));
        Assert.Equal(CastleStatus.Hidden, StatusOf(8));

        // The scene loaded again builds its own map.
        TestScene.Start();
        TestScene.Run("open", "ClanWarIsland");
        Assert.Equal(13, Castles().Length);
    }

    [Fact]
    public void MapZoomsWithinItsBoundsByKeysAndTouches()
    {
        TestScene.Start();
        MapController map = Scene.Get<MapController>();
        map.MapRoot.localPosition = new Vector3(1000, -1000, 0);

        Assert.StartsWith("MapController/MapRoot: scale 0.55", TestScene.Show("MapController/MapRoot"));
        TestScene.Run("key", "KeypadMinus");
        // One minus press takes the scale from 0.55 to 0.5 and the root from (1000, -1000) to
        // (360, -290). The NewLine makes the printed scale exactly 0.5.
        Assert.StartsWith("MapController/MapRoot: scale 0.5" + System.Environment.NewLine, TestScene.Show("MapController/MapRoot"));
        Assert.Equal(0.5f, map.MapRoot.localScale.x, 3);
        Assert.Equal(0.5f, MapController.Scale, 3);
        Assert.Equal(new Vector3(360, -290, 0), map.MapRoot.localPosition);
        // At 0.05 a step, eight more presses would reach 0.1, but the scale stops at 0.25 and the
        // position returns to zero.
        for (int i = 0; i < 8; i++)
        {
            TestScene.Run("key", "KeypadMinus");
        }
        Assert.Equal(0.25f, map.MapRoot.localScale.x, 3);
        Assert.Equal(Vector3.zero, map.MapRoot.localPosition);

        TestScene.Run("key", "KeypadPlus");
        Assert.Equal(0.3f, map.MapRoot.localScale.x, 3);

        // During a pinch, two touches moving apart, MapScroll is off. After the touches end it is
        // on again, with the scale at 0.55.
        EngineHost.SetTouches(new Touch { position = new Vector2(0, 0), deltaPosition = new Vector2(-10, 0) }, new Touch { position = new Vector2(100, 0), deltaPosition = new Vector2(10, 0) });
        EngineHost.RunFrame();
        Assert.False(map.MapScroll.enabled);
        EngineHost.SetTouches();
        EngineHost.RunFrame();
        Assert.True(map.MapScroll.enabled);
        Assert.Equal(0.55f, MapController.Scale, 3);
    }
}
