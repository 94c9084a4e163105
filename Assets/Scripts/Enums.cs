/// <summary>
/// Groups the game's enumerations. TextType and Reputation start at 1, so a zero value matches no
/// member. StatType ids start at 8, and LoadItems passes ItemStatID &gt; 7 to SetClothBonuses for
/// stats in this range. TrainingType and FractionType have no members.
/// </summary>
public class Enums
{
    public enum TextType
    {
        Hero = 1,
        Item = 2,
        Building = 3,
        Quest = 4,
        Task = 5
    }

    public enum LabelType
    {
        Label_Place1,
        Label_Place2,
        Label_Place3,
        Label_Neutral,
        Label_Friendly,
        Label_Respect,
        Label_Honorable,
        Label_Common,
        Label_Rare,
        Label_Epic,
        Label_Unique,
        Label_Legendary,
        Label_Ancient,
        Label_Immortal,
        Label_Victory,
        Label_Loose
    }

    public enum TrainingType
    {
    }

    public enum FractionType
    {
    }

    public enum Reputation
    {
        Neutral = 1,
        Friendly = 2,
        Respect = 3,
        Honorable = 4
    }

    public enum ProfileType
    {
        Static,
        Dynamic
    }

    public enum AchievementType
    {
        QuestWin
    }

    /// <summary>
    /// Ids above 7 are hero stats for SetClothBonuses.
    /// </summary>
    public enum StatType
    {
        StatCooldown = 8,
        StatCooldownEx = 9,
        StatChance = 10,
        StatBlockChance = 11,
        StatRadius = 12,
        StatCriticalChance = 13,
        StatCriticalpow = 14,
        StatTime = 15,
        interval = 16,
        StatInterval = 17,
        StatDuration = 18,
        StatHpPercent = 19,
        StatHpPercentL = 20,
        StatHpPercentH = 21
    }
}
