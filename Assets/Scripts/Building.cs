using UnityEngine;

/// <summary>
/// A city on the island map.
/// </summary>
public class Building : MonoBehaviour
{
    public int CityID;
}
