using System;

/// <summary>
/// A kind of training from the static data: its name, price and the stats it adds.
/// </summary>
[Serializable]
public class TrainingStats
{
    public int ID;
    public string Name;
    public int Price;
    public int[] Stats = new int[4];
}
