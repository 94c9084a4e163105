using System;

/// <summary>
/// One of the player's tasks: its type, progress and reward.
/// </summary>
[Serializable]
public class TaskInfo
{
    public int DynamicID;
    public int TypeID;
    public int Progress;
    public int ParameterMax;
    public int RewardGold;
    public int RewardCrystals;
    public int RewardExp;

    public float ProgressProcent
    {
        get { return ParameterMax > 0 ? (float)Progress / ParameterMax : 0f; }
    }
}
