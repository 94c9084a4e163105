/*
 * Fills a reward card's icon and caption, and shows or hides the card.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardCard : MonoBehaviour
{
    public Text NameLabel;
    public Image Icon;

    public void SetInfo(string text, Sprite icon, Vector3 size)
    {
        this.Icon.sprite = icon;
        this.Icon.SetNativeSize();
        // SetNativeSize runs first, so this scale multiplies the sprite's pixel size.
        this.Icon.transform.localScale = size;
        this.NameLabel.text = text;
    }

    public void SetVisible(bool value)
    {
        gameObject.SetActive(value);
    }
}
