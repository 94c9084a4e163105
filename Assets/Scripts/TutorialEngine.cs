/// <summary>
/// The first-run tutorial's state as other screens ask it; the flag is TutorialController's.
/// </summary>
public class TutorialEngine
{
    public static readonly TutorialEngine Instance = new TutorialEngine();

    public bool InProgress
    {
        get { return TutorialController.InProgress; }
    }
}
