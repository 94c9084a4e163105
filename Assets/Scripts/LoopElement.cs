using UnityEngine;

/// <summary>
/// One row of a LoopElementsController list.
/// </summary>
public abstract class LoopElement : MonoBehaviour
{
    public int layouHeight = 100;

    public abstract int Height(int id);

    /// <summary>
    /// Shows entry id; returns true when it is the last entry.
    /// </summary>
    public abstract bool SetElement(int id);
}
