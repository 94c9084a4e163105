/// <summary>
/// Resources the player can lack; ShowNeedResource turns each one into a Label_ text key.
/// </summary>
public enum ResourceType
{
    Gold,
    Crystals,
    MagicDust
}
