/*
 * Serializable team slot, an ID with its NeedGold, as listed in StaticData.slots.
 */
using System;

[Serializable]
public class TeamSlot
{
    public int ID;
    public int NeedGold;
}
