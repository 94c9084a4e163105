using System.Collections.Generic;

/// <summary>
/// A raid member: the user and the heroes they bring.
/// </summary>
public class PersonalRaidUser
{
    public RushUser User = new RushUser();

    private readonly List<Hero> units = new List<Hero>();

    public void setUser(RushUser user)
    {
        User = user;
    }

    public void SetAllUnits(IEnumerable<Hero> heroes)
    {
        units.Clear();
        units.AddRange(heroes);
    }

    public Hero[] GetAllUnits()
    {
        return units.ToArray();
    }

    public Hero getUnit(int index)
    {
        return units[index];
    }
}
