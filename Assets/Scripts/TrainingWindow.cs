using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The training window of one hero: the sprites of its TrainingButtons; one button is selected at a
/// time.
/// </summary>
public class TrainingWindow : MonoBehaviour
{
    public static TrainingWindow Instance;

    public Sprite SelectedButton;
    public Sprite NormalButton;
    public Sprite DisabledButton;
    public int HeroID;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The window opens for the hero selected in the heroes' list.
    /// </summary>
    void OnEnable()
    {
        if (ProfileItems.Instance != null && ProfileItems.Instance.SelectedMember != null)
            HeroID = ((MiniProfile)ProfileItems.Instance.SelectedMember).HeroID;
    }

    /// <summary>
    /// Sent upwards by the TrainingButton with this hash when it gets selected: the other selected
    /// buttons go back to normal, disabled ones stay disabled.
    /// </summary>
    public void RefreshButtons(int hash)
    {
        foreach (TrainingButton trainingButton in GetComponentsInChildren<TrainingButton>(true))
        {
            if (trainingButton.GetHashCode() == hash)
                continue;
            Button button = trainingButton.GetComponent<Button>();
            if (button != null && button.image.sprite == SelectedButton)
                trainingButton.Deselect();
        }
    }
}
