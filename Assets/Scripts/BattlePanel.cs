using UnityEngine;

/// <summary>
/// The battle screen; windowFrom says which window the battle was started from.
/// </summary>
public class BattlePanel : MonoBehaviour
{
    public enum WindowFromID
    {
        LEAGUE
    }

    public WindowFromID windowFrom;
}
