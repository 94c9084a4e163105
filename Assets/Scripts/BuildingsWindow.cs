using UnityEngine;

/// <summary>
/// The window of the buildings a city can build.
/// </summary>
public class BuildingsWindow : MonoBehaviour
{
    public static BuildingsWindow Instance;

    public BuildingPanel panel;

    void Awake()
    {
        Instance = this;
    }
}
