// Stand-in for TextMesh Pro (TMPro): the UI text component and font asset, holding what is set.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro;

public class TMP_FontAsset : ScriptableObject
{
}

public enum TextAlignmentOptions
{
    TopLeft = 257, TopRight = 260,
    Left = 513, Right = 516,
    BottomLeft = 1025, BottomRight = 1028,
    BaselineLeft = 2049, BaselineRight = 2052,
    MidlineLeft = 4097, MidlineRight = 4100,
    CaplineLeft = 8193, CaplineRight = 8196
}

public class TMP_Text : Graphic
{
    private string m_text = "";
    public TMP_FontAsset font;
    public TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;
    public bool isRightToLeftText;

    public string text
    {
        get => m_text;
        set => m_text = value ?? "";
    }
}

public class TextMeshProUGUI : TMP_Text
{
}
