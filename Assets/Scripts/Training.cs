/*
 * Plain data holders: Training records a hero ID, a type ID, a start time and a length, and
 * TrainingParameters keeps four stat values assigned in constructor order.
 */
using UnityEngine;

public class Training
{
    public int heroID;
    public int TypeID;
    public float StartTime;
    public float Length;

    public Training(int hero_id, int type_id)
    {
        heroID = hero_id;
        TypeID = type_id;
    }
}

public class TrainingParameters
{
    public int stat1;
    public int stat2;
    public int stat3;
    public int stat4;
    public TrainingParameters(int str, int ag, int intl, int sp)
    {
        stat1 = str;
        stat2 = ag;
        stat3 = intl;
        stat4 = sp;
    }
}
