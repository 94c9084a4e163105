using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short hint over the screen.
/// </summary>
public class Hint : MonoBehaviour
{
    public Text Label;

    public void ShowHint(string key)
    {
        Label.text = TextController.Instance.getText(key);
        gameObject.SetActive(true);
    }
}
