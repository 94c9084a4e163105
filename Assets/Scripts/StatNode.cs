/*
 * Holds one stat as an ID and a value kept in anti-cheat obscured types, plus read-only display
 * forms. For the stat types listed in ValueWithPercent, the display value is the stored value
 * times 100 followed by a percent sign.
 */
using CodeStage.AntiCheat.ObscuredTypes;
public struct StatNode
{
    public ObscuredInt ID;
    public ObscuredFloat Value;
    public bool isPercent;

    // debugging
    public ObscuredFloat ValueWithPercent
    {
        get
        {
            // Becomes 100 when ID matches any of the listed stat types and otherwise stays 1; the
            // checks are independent, so their order does not matter. E.g. StatChance with Value
            // 0.25 returns 25.
            var multiplyer = 1;
            if (ID == (int)Enums.StatType.StatCooldown)
            {
                multiplyer = 100;
            }
            if (ID == (int)Enums.StatType.StatCooldownEx)
            {
                multiplyer = 100;
            }
            if (ID == (int)Enums.StatType.StatChance)
            {
                multiplyer = 100;
            }
            if (ID == (int)Enums.StatType.StatBlockChance)
            {
                multiplyer = 100;
            }
            if (ID == (int)Enums.StatType.StatRadius)
            {
                multiplyer = 100;
            }
            if (ID == (int)Enums.StatType.StatCriticalChance)
            {
                multiplyer = 100;
            }
            if (ID == (int)Enums.StatType.StatCriticalpow)
            {
                multiplyer = 100;
            }
            if (ID == (int)Enums.StatType.StatTime)
            {
                multiplyer = 100;
            }
            if (ID == (int)Enums.StatType.interval)
            {
                multiplyer = 100;
            }
            if (ID == (int)Enums.StatType.StatInterval)
            {
                multiplyer = 100;
            }
            if (ID == (int)Enums.StatType.StatDuration)
            {
                multiplyer = 100;
            }
            if (ID == (int)Enums.StatType.StatHpPercent)
            {
                multiplyer = 100;
            }
            if (ID == (int)Enums.StatType.StatHpPercentL)
            {
                multiplyer = 100;
            }
            if (ID == (int)Enums.StatType.StatHpPercentH)
            {
                multiplyer = 100;
            }
            return Value * multiplyer;
        }
    }
    //debugging
    public string ValueWithPercentString
    {
        get
        {
            // The sign is added only when scaling changed the number, so a 0.25 chance prints "25
            // %" but a scaled stat with Value 0 prints "0" with no sign.
            return ValueWithPercent.ToString() + (ValueWithPercent != Value ? " %" : string.Empty);
        }
    }
}
