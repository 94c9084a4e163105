using System;

/// <summary>
/// A guided tutorial that the server offers; isWaitForReward once its goal was reported.
/// </summary>
[Serializable]
public class Tutorial
{
    public int ID;
    public string NameTutorial;
    public string Description;
    public bool isWaitForReward;
}
