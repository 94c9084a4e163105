// Stand-in for UnityEngine.EventSystems: EventSystem.RaycastAll over the host's targets,
// PointerEventData and the pointer handler interfaces.
using System.Collections.Generic;

namespace UnityEngine.EventSystems;

public class UIBehaviour : MonoBehaviour
{
    public virtual bool IsActive() => isActiveAndEnabled;
}

/// <summary>RaycastAll gives the objects the host set with EngineHost.SetRaycastTargets.</summary>
public class EventSystem : UIBehaviour
{
    internal static readonly List<GameObject> raycastTargets = new();
    private static EventSystem currentSystem;

    public static EventSystem current
    {
        get => currentSystem ? currentSystem : currentSystem = FindObjectOfType<EventSystem>() ?? new GameObject("EventSystem").AddComponent<EventSystem>();
        set => currentSystem = value;
    }

    public GameObject currentSelectedGameObject { get; private set; }

    public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

    public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
    {
        raycastResults.Clear();
        foreach (GameObject g in raycastTargets)
        {
            if (g && g.activeInHierarchy)
            {
                raycastResults.Add(new RaycastResult { gameObject = g, index = raycastResults.Count, screenPosition = eventData.position });
            }
        }
    }

    public bool IsPointerOverGameObject() => raycastTargets.Exists(g => g && g.activeInHierarchy);
}

public struct RaycastResult
{
    public GameObject gameObject { get; set; }
    public float distance;
    public float index;
    public Vector2 screenPosition;

    public bool isValid => gameObject != null;
}

public class PointerEventData
{
    public enum InputButton
    {
        Left,
        Right,
        Middle
    }

    public PointerEventData(EventSystem eventSystem)
    {
    }

    public Vector2 position { get; set; }
    public Vector2 delta { get; set; }
    public Vector2 pressPosition { get; set; }
    public int pointerId { get; set; }
    public int clickCount { get; set; }
    public InputButton button { get; set; }
    public GameObject pointerPress { get; set; }
    public GameObject pointerDrag { get; set; }
    public RaycastResult pointerCurrentRaycast { get; set; }
}

public interface IEventSystemHandler
{
}

public interface IPointerClickHandler : IEventSystemHandler
{
    void OnPointerClick(PointerEventData eventData);
}

public interface IPointerDownHandler : IEventSystemHandler
{
    void OnPointerDown(PointerEventData eventData);
}

public interface IPointerUpHandler : IEventSystemHandler
{
    void OnPointerUp(PointerEventData eventData);
}

public interface IBeginDragHandler : IEventSystemHandler
{
    void OnBeginDrag(PointerEventData eventData);
}

public interface IDragHandler : IEventSystemHandler
{
    void OnDrag(PointerEventData eventData);
}

public interface IEndDragHandler : IEventSystemHandler
{
    void OnEndDrag(PointerEventData eventData);
}
