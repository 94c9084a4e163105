using System;

/// <summary>
/// A quest faction and the player's reputation with it.
/// </summary>
[Serializable]
public class QuestGroup
{
    public int ID;
    public string Name;
    public int Reputation;
}
