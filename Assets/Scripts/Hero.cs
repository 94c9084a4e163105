using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// One hero: its owner, level, rarity and class, its base stats and the bonuses of the items it
/// wears. Its power is the sum of all of them.
/// </summary>
public class Hero
{
    public int HeroID;
    public int UserID;
    public int Level;
    public int RareLevel;
    public int BasicClass;
    public ObscuredInt RaidWave;

    public BonusEffect Stats = new BonusEffect();
    // Item bonuses to unit stats (ids up to 7) and to hero stats (the rest).
    public BonusEffect ItemBonus = new BonusEffect();
    public BonusEffect ItemHeroBonus = new BonusEffect();

    /// <summary>
    /// Ascending by power; List.Sort(Hero.StarsComparer) puts the weakest first.
    /// </summary>
    public static readonly Comparison<Hero> StarsComparer = (a, b) => a.GetPowerHero().CompareTo(b.GetPowerHero());

    public float GetBasePower()
    {
        return Sum(Stats);
    }

    public float GetPowerHero()
    {
        return Sum(Stats) + Sum(ItemBonus) + Sum(ItemHeroBonus);
    }

    static float Sum(BonusEffect effect)
    {
        float sum = 0;
        for (int i = 0; i < effect.GetCount(); i++)
            sum += (float)effect.GetEffectAtIndex(i).Value;
        return sum;
    }
}
