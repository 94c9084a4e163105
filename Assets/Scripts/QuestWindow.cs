using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The quest list window; its scrolling is switched off while the tutorial runs.
/// </summary>
public class QuestWindow : MonoBehaviour
{
    public static QuestWindow Instance;

    public ScrollRect Scroll;

    void Awake()
    {
        Instance = this;
    }

    public void EnableScroll()
    {
        Scroll.enabled = true;
    }

    public void DisableScroll()
    {
        Scroll.StopMovement();
        Scroll.enabled = false;
    }
}
