using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button pressed from code, by a list that finds it under the pointer.
/// </summary>
public class RaycastButton : MonoBehaviour
{
    public void Press()
    {
        Button button = GetComponent<Button>();
        if (button != null && button.interactable)
            button.onClick.Invoke();
    }
}
