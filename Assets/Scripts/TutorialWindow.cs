using UnityEngine;

/// <summary>
/// A window of the first-run tutorial; TutorialController shows the ones whose Code is the step.
/// </summary>
public class TutorialWindow : MonoBehaviour
{
    public int Code;
}
