// The raids' part of the scene: the raid panels' cards and prefabs, the tournament menu, the
// battle result window's panels and the battle interface.
using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scene
{
    static partial void WireRaids()
    {
        RaidController raids = Get<RaidController>();
        // Set before the loop, which then treats both panels alike.
        raids.clanRaid.isClanPanel = true;
        foreach (RaidPanelController panel in new[] { raids.personalRaid, raids.clanRaid })
        {
            // One card per difficulty.
            for (int i = 3; i < panel.raidCards.Length; i++)
            {
                Object.DestroyImmediate(panel.raidCards[i].gameObject);
            }
            // Cards past the third are destroyed first and the array is rebuilt from cards 0 to 2,
            // so each panel needs at least three cards.
            panel.raidCards = new[] { panel.raidCards[0], panel.raidCards[1], panel.raidCards[2] };
            Object.DestroyImmediate(panel.raidMemberCardPrefab);
            // The old template was destroyed at once, so only the prefab returned here remains as
            // the panel's member card template.
            panel.raidMemberCardPrefab = Prefab(typeof(RaidMemberCard));
        }
        raids.personalRaid.clanExistPanel.SetActive(false);
        Object.DestroyImmediate(raids.usersList.raidUserPrefab);
        raids.usersList.raidUserPrefab = Prefab(typeof(UserFromList));
        // Each hero's icon and stars lie under its parentGO, which hides them together.
        for (int i = 0; i < raids.usersList.raidUserPrefab.transform.childCount; i++)
        {
            Transform hero = raids.usersList.raidUserPrefab.transform.GetChild(i);
            Transform parentGO = hero.Find("parentGO");
            while (parentGO != null && hero.childCount > 1)
            {
                // Moves every other child into parentGO. With children icon, parentGO, stars, the
                // icon moves first because child 0 is not parentGO; then stars moves because child
                // 0 now is parentGO, leaving parentGO as the only child. A hero without parentGO
                // is left as it is.
                hero.GetChild(hero.GetChild(0) == parentGO ? 1 : 0).SetParent(parentGO, false);
            }
        }
        raids.usersList.gameObject.SetActive(false);

        // Blank placeholder windows that the clan-war button and the result window open.
        Interface ui = Get<Interface>();
        foreach (GameObject window in new[] { ui.ClanWindow, ui.ClanWarListWindow, ui.LeagueListWindow, ui.hint.gameObject })
        {
            window.SetActive(false);
        }
        Objects["TournamentMenu"].AddComponent<Animator>();
        Objects["DraftCard"].AddComponent<Animator>();
        // Passing false for worldPositionStays keeps the interface's local position, which is now
        // relative to BattlePanel.
        Objects["BattleInterface"].transform.SetParent(Objects["BattlePanel"].transform, false);
        Objects["BattleInterface"].SetActive(true);

        VictoryWindow victory = Get<VictoryWindow>();
        // Each result panel has only the labels it fills.
        RewardPanels(victory.QuestRewardPanel, "GoldLabel", "ReputationLabel", "ExpLabel", "DustLabel");
        RewardPanels(victory.PVPRewardPanel, "GoldLabel", "GloryLabel", "ExpLabel", "CrystalLabel", "ItemLabel", "ItemIcon");
        RewardPanels(victory.PVPLoosePanel, "GloryLabel");
        RewardPanels(victory.PVPClanPanel, "WinPanel", "LoosePanel");
        RewardPanels(victory.RaidPanel, "GoldLabel", "DustLabel", "ChestButton");
        RewardPanels(victory.RushRewardPanel, "GoldLabel", "GloryLabel");
        RewardPanels(victory.RushLoosePanel, "GloryLabel");
        Fill(victory.raidRevardClanPanel.AddComponent<ChestRewardController>(), victory.raidRevardClanPanel.transform);
        // Hidden after its controller is added, so the panel starts closed.
        victory.raidRevardClanPanel.SetActive(false);
        // Stars0 to Stars2 are appended in order, after any stars the list already holds.
        for (int i = 0; i < 3; i++)
        {
            victory.Stars.Add(Child("Stars" + i, victory.RushInfo.transform).gameObject);
        }
        // What each mode shows lies under the part that it turns on.
        Under(victory.WinAnim, victory.WinLabel);
        Under(victory.LooseAnim, victory.LooseLabel);
        Under(victory.LeftPanelQuest, victory.QuesIco, victory.FractionLabel, victory.ReputationLabel);
        Under(victory.LeftPanelPVP, victory.PVPIco, victory.LeagueName);
        Under(victory.EventSection, victory.EventEnemyCount, victory.EventResultLabel);
        // Placed under RushInfo so they show and hide with it.
        victory.transform.Find("PlayerData").SetParent(victory.RushInfo.transform, false);
        victory.transform.Find("OpponentData").SetParent(victory.RushInfo.transform, false);
    }

    /// <summary>
    /// Leaves on a panel only the RewardPanel fields named in labels. For every other public field,
    /// the child named after that field is destroyed and the field is set to null. Each such field
    /// needs a child with exactly that name, or Find returns null and the call fails.
    /// </summary>
    private static void RewardPanels(GameObject panel, params string[] labels)
    {
        RewardPanel rewards = panel.AddComponent<RewardPanel>();
        Fill(rewards, panel.transform);
        foreach (FieldInfo field in typeof(RewardPanel).GetFields())
        {
            if (Array.IndexOf(labels, field.Name) < 0)
            {
                Object.DestroyImmediate(panel.transform.Find(field.Name).gameObject);
                field.SetValue(rewards, null);
            }
        }
    }

    private static void Under(GameObject parent, params Component[] parts)
    {
        foreach (Component part in parts)
        {
            // Each part becomes the parent's last child, so the parts keep the order given, and
            // their local placement is kept.
            part.transform.SetParent(parent.transform, false);
        }
    }
}
