using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The row of building cards of the buildings window.
/// </summary>
public class BuildingPanel : MonoBehaviour
{
    public List<BuildingCard> cardList = new List<BuildingCard>();
}
