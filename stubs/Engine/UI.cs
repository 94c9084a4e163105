// Stand-in for UnityEngine.UI (uGUI): graphics, button, scroll view and input field that hold what is
// set on them; no drawing or layout pass.
using UnityEngine.Events;

namespace UnityEngine.UI;

public class Graphic : MonoBehaviour
{
    public Color color = Color.white;
    public Material material;

    public RectTransform rectTransform => transform as RectTransform;
}

public class Image : Graphic
{
    public Sprite sprite;
    public float fillAmount = 1f;

    /// <summary>Sizes the rect to the sprite's.</summary>
    public void SetNativeSize()
    {
        if (sprite != null)
        {
            // Only sizeDelta is set here; Unity's SetNativeSize also sets anchorMax to anchorMin.
            rectTransform.sizeDelta = sprite.rect.size;
        }
    }
}

public class Text : Graphic
{
    private string m_Text = "";

    public string text
    {
        get => m_Text;
        set => m_Text = value ?? "";
    }
}

public class Selectable : MonoBehaviour
{
    public bool interactable = true;
    public Graphic targetGraphic;

    public Image image
    {
        get => targetGraphic as Image;
        set => targetGraphic = value;
    }
}

public class Button : Selectable
{
    public UnityEvent onClick = new();
}

/// <summary>Keeps its position and velocity; it does not scroll.</summary>
public class ScrollRect : MonoBehaviour
{
    public RectTransform content;
    public RectTransform viewport;
    public Vector2 velocity;
    public UnityEvent<Vector2> onValueChanged = new();
    private Vector2 m_Position = new(0f, 1f);

    private void SetPosition(Vector2 value)
    {
        if (m_Position != value)
        {
            m_Position = value;
            onValueChanged.Invoke(value);
        }
    }

    public float horizontalNormalizedPosition
    {
        get => m_Position.x;
        set => SetPosition(new Vector2(value, m_Position.y));
    }

    public float verticalNormalizedPosition
    {
        get => m_Position.y;
        set => SetPosition(new Vector2(m_Position.x, value));
    }

    public void StopMovement() => velocity = Vector2.zero;
}

public class InputField : Selectable
{
    private string m_Text = "";

    public string text
    {
        get => m_Text;
        set => m_Text = value ?? "";
    }
}

public class GraphicRaycaster : MonoBehaviour
{
}
