// Stand-in for TextMesh Pro (TMPro): the UI text component and font asset, holding what is set.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro;

public class TMP_FontAsset : ScriptableObject
{
}

public enum TextAlignmentOptions
{
    TopLeft = 257, Top = 258, TopRight = 260,
    Left = 513, Center = 514, Right = 516, Justified = 520,
    BottomLeft = 1025, Bottom = 1026, BottomRight = 1028,
    BaselineLeft = 2049, Baseline = 2050, BaselineRight = 2052,
    MidlineLeft = 4097, Midline = 4098, MidlineRight = 4100,
    CaplineLeft = 8193, Capline = 8194, CaplineRight = 8196
}

public class TMP_Text : MaskableGraphic
{
    [SerializeField] private string m_text = "";
    public TMP_FontAsset font;
    public float fontSize = 36f;
    public TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;
    public bool isRightToLeftText;
    public bool richText = true;

    public virtual string text
    {
        get => m_text;
        set => m_text = value ?? "";
    }

    public void SetText(string value) => text = value;
}

public class TextMeshProUGUI : TMP_Text
{
}
