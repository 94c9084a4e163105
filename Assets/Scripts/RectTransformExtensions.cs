using UnityEngine;

/// <summary>
/// Size helpers for UI rects: width and height of the rect, set through sizeDelta.
/// </summary>
public static class RectTransformExtensions
{
    public static float GetWidth(this RectTransform rt)
    {
        return rt.rect.width;
    }

    public static float GetHeight(this RectTransform rt)
    {
        return rt.rect.height;
    }

    public static void SetWidth(this RectTransform rt, float width)
    {
        rt.sizeDelta = new Vector2(width, rt.sizeDelta.y);
    }

    public static void SetHeight(this RectTransform rt, float height)
    {
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, height);
    }
}
