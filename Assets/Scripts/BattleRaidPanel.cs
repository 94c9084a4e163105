using System;
using UnityEngine;

/// <summary>
/// The raid part of the battle interface: the roots of both teams' wave panels.
/// </summary>
[Serializable]
public class BattleRaidPanel
{
    public GameObject RootMyTeam;
    public GameObject RootEnemyTeam;
}
