using UnityEngine;

/// <summary>
/// The management panel; the tutorial lifts it above its siblings and puts it back.
/// </summary>
public class ManagePanel : MonoBehaviour
{
    public static ManagePanel Instance;

    private int defaultIndex;

    void Awake()
    {
        Instance = this;
        defaultIndex = transform.GetSiblingIndex();
    }

    public void ToFrontLayer()
    {
        transform.SetAsLastSibling();
    }

    public void ToDefaultLayer()
    {
        transform.SetSiblingIndex(defaultIndex);
    }
}
