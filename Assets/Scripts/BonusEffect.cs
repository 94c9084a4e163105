/*
 * Stores stat effects keyed by ID, while EffectIDList keeps the IDs in insertion order so effects
 * can also be read by index. A missing ID or an out-of-range index returns a shared default
 * StatNode instead of throwing.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

/// <summary>
/// basic effect for 1 unit
/// </summary>
public class BonusEffect
{
    private Dictionary<int, StatNode> EffectList = new Dictionary<int, StatNode>();
    public List<int> EffectIDList = new List<int>();
    private StatNode EmptyNode = new StatNode();

    public void AddEffect(int id, float effect)
    {
        StatNode stat = new StatNode();
        stat.ID = id;
        stat.Value = effect;
        // Dictionary.Add throws on a duplicate ID; SummEffect checks first and is the way to add
        // to an ID that may already exist.
        EffectList.Add(id, stat);
        EffectIDList.Add(id);
    }

    public void SummEffect(int id, float effect)
    {
        if (EffectList.ContainsKey(id))
        {
            // StatNode is a struct, so this is a copy; writing it back to the dictionary is what
            // keeps the change.
            StatNode currentValue = EffectList[id];
            currentValue.Value += effect;
            EffectList[id] = currentValue;
        }
        else
        {
            AddEffect(id, effect);
        }

    }
    public void ResetEffect(int id)
    {
        if (EffectList.ContainsKey(id))
        {
            StatNode currentValue = EffectList[id];
            currentValue.Value = 0;
            EffectList[id] = currentValue;
        }
    }

    public int GetCount()
    {
        return EffectList.Count;
    }

    public StatNode GetEffectAtIndex(int index)
    {
        if (index >= 0 && index < EffectIDList.Count)
        {
            int id = EffectIDList[index];
            StatNode stat = EffectList[id];
            return stat;
        }
        return EmptyNode;
    }
    public StatNode GetEffect(int id)
    {
        if (EffectList.ContainsKey(id))
        {
            return EffectList[id];
        }
        return EmptyNode;
    }
}
