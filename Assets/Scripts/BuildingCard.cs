using UnityEngine;

/// <summary>
/// Card of one building of the buildings window.
/// </summary>
public class BuildingCard : MonoBehaviour
{
    public int BuildingID;
    public bool isAlreadyConstructed;
}
