using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The numbers of a battle result panel; a panel fills only the labels it has.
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

        if (ItemIcon != null)
        {
            ItemIcon.gameObject.SetActive(icon != null);
            ItemIcon.sprite = icon;
        }
        if (ItemLabel != null)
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
        if (WinPanel != null)
            WinPanel.SetActive(win);
        if (LoosePanel != null)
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
        if (GoldLabel != null)
            GoldLabel.gameObject.SetActive(!isClan);
        if (DustLabel != null)
            DustLabel.gameObject.SetActive(!isClan);
        if (ChestButton != null)
            ChestButton.SetActive(isClan);
    }

    static void Show(Text label, int value)
    {
        if (label != null)
            label.text = value.ToString();
    }
}
