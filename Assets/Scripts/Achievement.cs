/*
 * Tracks one achievement's type and a progress count that the Progress setter caps at maxProgress.
 */
using UnityEngine;

public class Achievement
{
    private int progress;
    public int maxProgress;
    public Enums.AchievementType CurrentType;

    public Achievement(Enums.AchievementType t)
    {
        CurrentType = t;
    }

    public int Progress
    {
        get
        {
            return progress;
        }
        set
        {
            // E.g. with maxProgress 10, a value of 12 stores 10; negative values are not capped.
            if (value <= maxProgress)
            {
                progress = value;
            }
            else
            {
                progress = maxProgress;
            }
        }
    }
}
