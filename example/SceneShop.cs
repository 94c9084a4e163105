// The shop's part of the scene: the pack lists, the training window's buttons, the training point
// card's pack, the hero panel's slot window and the offer window, hidden, with its hero panel.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    static partial void WireShop()
    {
        PackList("GoldPacks", ShopController.GoldPack);
        PackList("CrystalPacks", ShopController.CrystalPack);

        TrainingWindow window = Get<TrainingWindow>();
        for (int id = 1; id <= 4; id++)
        {
            GameObject go = new GameObject("TrainingButton" + id);
            go.transform.SetParent(window.transform, false);
            go.AddComponent<Button>().image = go.AddComponent<Image>();
            TrainingButton button = go.AddComponent<TrainingButton>();
            button.TrainingID = id;
            Fill(button, go.transform);
        }

        Get<TrainingPointCard>().SetInfo();
        Get<HeroPanel>().BuySlotWindow = Get<SlotWindow>();
        Interface ui = Get<Interface>();
        ui.SharesHeroPanel.transform.SetParent(ui.SharesWindow.transform, false);
        ui.SharesWindow.SetActive(false);
    }

    /// <summary>
    /// A list of the packs of one type, two a row: its cards are ResourcePanels whose two
    /// ResourceCards glow in this list's selection.
    /// </summary>
    private static void PackList(string name, int cardType)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        MemberList list = go.AddComponent<MemberList>();
        GameObject row = Prefab(typeof(ResourcePanel));
        ResourcePanel panel = row.GetComponent<ResourcePanel>();
        panel.CardType = cardType;
        foreach (ListMember member in row.GetComponentsInChildren<ListMember>(true))
        {
            member.List = list;
        }
        panel.Card1.TargetColor = panel.Card2.TargetColor = panel.Card1.SelectedColor;
        list.CardPrefab = row;
        Fill(list, go.transform);
        Objects[name] = go;
    }
}
