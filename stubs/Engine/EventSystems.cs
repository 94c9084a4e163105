// Stand-in for UnityEngine.EventSystems: EventSystem.RaycastAll over the host's targets,
// PointerEventData and the drag handler interfaces.
using System.Collections.Generic;

namespace UnityEngine.EventSystems;

/// <summary>RaycastAll gives the objects the host set with EngineHost.SetRaycastTargets.</summary>
public class EventSystem : MonoBehaviour
{
    internal static readonly List<GameObject> raycastTargets = new();
    private static EventSystem currentSystem;

    /// <summary>
    /// Creates one when none is found; Unity gives null instead.
    /// </summary>
    public static EventSystem current => currentSystem ? currentSystem : currentSystem = (EventSystem)Engine.FindFirst(c => c is EventSystem) ?? new GameObject("EventSystem").AddComponent<EventSystem>();

    /// <summary>
    /// Ignores the pointer position, unlike Unity; lists the host's active targets.
    /// </summary>
    public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
    {
        raycastResults.Clear();
        foreach (GameObject g in raycastTargets)
        {
            if (g && g.activeInHierarchy)
            {
                raycastResults.Add(new RaycastResult { gameObject = g });
            }
        }
    }
}

public struct RaycastResult
{
    public GameObject gameObject;
}

public class PointerEventData
{
    public PointerEventData(EventSystem eventSystem)
    {
    }

    public Vector2 position { get; set; }
}

public interface IDragHandler
{
    void OnDrag(PointerEventData eventData);
}

public interface IEndDragHandler
{
    void OnEndDrag(PointerEventData eventData);
}
