using UnityEngine;

/// <summary>
/// The interface shown during a battle.
/// </summary>
public class BattleInterface : MonoBehaviour
{
    public static BattleInterface Instance;

    public BattleRaidPanel RaidController = new BattleRaidPanel();

    void Awake()
    {
        Instance = this;
    }
}
