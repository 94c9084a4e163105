using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The numbers of a battle result panel.
/// </summary>
public class RewardPanel : MonoBehaviour
{
    public Text GoldLabel;
    public Text ReputationLabel;
    public Text ExpLabel;
    public Text DustLabel;
    public Text GloryLabel;
    public Text CrystalLabel;
    public Text ItemLabel;
    public Image ItemIcon;
    public GameObject WinPanel;
    public GameObject LoosePanel;
    public GameObject ChestButton;

    public void SetReward(int gold, int reputation, int exp, int dust)
    {
        Show(GoldLabel, gold);
        Show(ReputationLabel, reputation);
        Show(ExpLabel, exp);
        Show(DustLabel, dust);
    }

    /// <summary>
    /// A null icon means no item was won: the item is hidden.
    /// </summary>
    public void SetRewardPVP(int gold, int glory, int exp, int crystals, Sprite icon, string itemName)
    {
        Show(GoldLabel, gold);
        Show(GloryLabel, glory);
        Show(ExpLabel, exp);
        Show(CrystalLabel, crystals);

        ItemIcon.gameObject.SetActive(icon != null);
        ItemIcon.sprite = icon;
        ItemLabel.text = itemName;
    }

    /// <summary>
    /// The glory lost by a defeat.
    /// </summary>
    public void SetDrop(int glory)
    {
        Show(GloryLabel, glory);
    }

    public void SetRewardPVPClan(bool win)
    {
        WinPanel.SetActive(win);
        LoosePanel.SetActive(!win);
    }

    public void SetRewardRush(int gold, int glory)
    {
        Show(GoldLabel, gold);
        Show(GloryLabel, glory);
    }

    /// <summary>
    /// A clan raid rewards a chest instead of gold and dust.
    /// </summary>
    public void SetRewardRaid(bool isClan, int gold, int dust)
    {
        Show(GoldLabel, gold);
        Show(DustLabel, dust);
        GoldLabel.gameObject.SetActive(!isClan);
        DustLabel.gameObject.SetActive(!isClan);
        ChestButton.SetActive(isClan);
    }

    static void Show(Text label, int value)
    {
        label.text = value.ToString();
    }
}
