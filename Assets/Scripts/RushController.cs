/// <summary>
/// Rush battles: the glory paid by stars earned.
/// </summary>
public class RushController
{
    public static RushController Instance = new RushController();

    public int[] gloryReward = { 0, 10, 20, 30 };
}
