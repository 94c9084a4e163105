// Stand-in for UnityEngine.UI (uGUI): graphics, button, toggle, slider, scroll view, input field and
// layout element that hold what is set on them; no drawing or layout pass.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

public class Graphic : UIBehaviour
{
    public Color color = Color.white;
    public Material material;
    public bool raycastTarget = true;

    public RectTransform rectTransform => transform as RectTransform;

    public virtual void SetNativeSize()
    {
    }

    public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => color.a = alpha;
}

public class MaskableGraphic : Graphic
{
    public bool maskable = true;
}

public class Image : MaskableGraphic
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled
    }

    public Sprite sprite;
    public Type type;
    public float fillAmount = 1f;
    public bool preserveAspect;

    /// <summary>Sizes the rect to the sprite's.</summary>
    public override void SetNativeSize()
    {
        if (sprite != null)
        {
            rectTransform.sizeDelta = sprite.rect.size;
        }
    }
}

public class RawImage : MaskableGraphic
{
    public Texture texture;
}

public class Text : MaskableGraphic
{
    [SerializeField] private string m_Text = "";
    public Font font;
    public int fontSize = 14;
    public TextAnchor alignment;
    public bool supportRichText = true;

    public virtual string text
    {
        get => m_Text;
        set => m_Text = value ?? "";
    }
}

public class Selectable : UIBehaviour
{
    public bool interactable = true;
    public Graphic targetGraphic;

    public Image image
    {
        get => targetGraphic as Image;
        set => targetGraphic = value;
    }
}

public class Button : Selectable, IPointerClickHandler
{
    [Serializable]
    public class ButtonClickedEvent : UnityEvent
    {
    }

    public ButtonClickedEvent onClick = new();

    /// <summary>A click invokes onClick when the button is active and interactable.</summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (IsActive() && interactable)
        {
            onClick.Invoke();
        }
    }
}

public class Toggle : Selectable
{
    [Serializable]
    public class ToggleEvent : UnityEvent<bool>
    {
    }

    [SerializeField] private bool m_IsOn;
    public ToggleEvent onValueChanged = new();

    public bool isOn
    {
        get => m_IsOn;
        set
        {
            if (m_IsOn != value)
            {
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

public class Slider : Selectable
{
    [Serializable]
    public class SliderEvent : UnityEvent<float>
    {
    }

    [SerializeField] private float m_Value;
    public float minValue;
    public float maxValue = 1f;
    public bool wholeNumbers;
    public SliderEvent onValueChanged = new();

    public float value
    {
        get => m_Value;
        set
        {
            float v = Mathf.Clamp(wholeNumbers ? Mathf.Round(value) : value, minValue, maxValue);
            if (m_Value != v)
            {
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}

public class ScrollRect : UIBehaviour
{
    [Serializable]
    public class ScrollRectEvent : UnityEvent<Vector2>
    {
    }

    public RectTransform content;
    public RectTransform viewport;
    public bool horizontal = true;
    public bool vertical = true;
    public Vector2 velocity;
    public ScrollRectEvent onValueChanged = new();
    [SerializeField] private Vector2 m_Position = new(0f, 1f);

    public Vector2 normalizedPosition
    {
        get => m_Position;
        set
        {
            if (m_Position != value)
            {
                m_Position = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public float horizontalNormalizedPosition
    {
        get => m_Position.x;
        set => normalizedPosition = new Vector2(value, m_Position.y);
    }

    public float verticalNormalizedPosition
    {
        get => m_Position.y;
        set => normalizedPosition = new Vector2(m_Position.x, value);
    }

    public void StopMovement() => velocity = Vector2.zero;
}

public class InputField : Selectable
{
    [Serializable]
    public class SubmitEvent : UnityEvent<string>
    {
    }

    [SerializeField] private string m_Text = "";
    public int characterLimit;
    public SubmitEvent onEndEdit = new();
    public SubmitEvent onValueChanged = new();

    public string text
    {
        get => m_Text;
        set
        {
            value ??= "";
            value = characterLimit > 0 && value.Length > characterLimit ? value.Substring(0, characterLimit) : value;
            if (m_Text != value)
            {
                m_Text = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

public class GraphicRaycaster : UIBehaviour
{
}

public class LayoutElement : UIBehaviour
{
    public bool ignoreLayout;
    public float minWidth = -1f, minHeight = -1f, preferredWidth = -1f, preferredHeight = -1f, flexibleWidth = -1f, flexibleHeight = -1f;
}
