// The scene's part for taxes, islands and tasks: the tax window's coins, button image, period
// colours and sound; the island cards with their Go button; the task card's progress panel.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    /// <summary>
    /// Sets up the tax window, then the island card prefab, then the task card's progress bar; each
    /// reads its parts from the scene through Get.
    /// </summary>
    static partial void WireTaxes()
    {
        TaxesWindow taxes = Get<TaxesWindow>();
        taxes.CollectButton.AddComponent<Image>();
        taxes.ButtonTimerLabel.transform.SetParent(taxes.CollectDisabled.transform, false);
        // The window's coin prefab is destroyed at once and replaced by a new ObjectFlyController
        // prefab.
        Object.DestroyImmediate(taxes.coinsPrefab);
        taxes.coinsPrefab = Prefab(typeof(ObjectFlyController));
        taxes.coinsTarget.position = new Vector3(0, 700, 0);
        // The coin start points are spread 40 units apart along x at height 300: point 0 sits at
        // (400, 300) and point 2 at (480, 300).
        for (int i = 0; i < taxes.startPoints.Length; i++)
        {
            taxes.startPoints[i].position = new Vector3(400 + 40 * i, 300, 0);
        }
        // The seven colours run from green through yellow, orange and two reds to gray and black.
        taxes.Color1 = Color.green;
        taxes.Color2 = Color.yellow;
        taxes.Color3 = new Color(1f, 0.6f, 0f);
        taxes.Color4 = Color.red;
        taxes.Color5 = new Color(0.6f, 0f, 0f);
        taxes.Color6 = Color.gray;
        taxes.Color7 = Color.black;
        Get<SoundController>().Clips.Add(new AudioClip { name = "TaxCollect" });

        GameObject card = Prefab(typeof(IslandCard));
        GameObject go = new GameObject("Go");
        go.transform.SetParent(card.transform, false);
        // The Go button's click calls Go on this prefab's IslandCard.
        go.AddComponent<Button>().onClick.AddListener(card.GetComponent<IslandCard>().Go);
        go.AddComponent<RaycastButton>();
        Get<IslandList>().CardPrefab = card;

        TaskCard task = Get<TaskList>().CardPrefab.GetComponent<TaskCard>();
        task.ProgressNow.transform.SetParent(task.ProgressPanel.transform, false);
    }
}
