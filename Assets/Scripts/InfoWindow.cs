/*
 * Fills the item info panel from an Item and shows it, keeping the slot id in SlotID; Close hides
 * the panel again.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Info on one item: name, description and stat bonus.
/// </summary>
public class InfoWindow : MonoBehaviour
{
    public static InfoWindow Instance;

    public GameObject HelpClosePanel;
    public Text NameLabel;
    public Text DescriptionLabel;
    public Text StatLabel;
    public Image Icon;

    public int SlotID;

    void Awake()
    {
        Instance = this;
    }

    public void Show(Item item, int slotID)
    {
        SlotID = slotID;

        NameLabel.text = item.Name;
        DescriptionLabel.text = item.DescriptionOld;
        // The stat value is shown with a plus sign, so 5 reads +5.
        StatLabel.text = "+" + item.ItemStatValue;
        Icon.sprite = item.ico;
        HelpClosePanel.SetActive(true);
    }

    public void Close()
    {
        HelpClosePanel.SetActive(false);
    }
}
