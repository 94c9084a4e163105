/*
 * Drives a filled UI image as a progress bar, clamping progress to 0..1 before it becomes the fill
 * amount. When no image is assigned, it uses the object's own.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A filled bar: progress 0..1 and its colour.
/// </summary>
public class ColorBar : MonoBehaviour
{
    public Image Fill;
    public float Progress;

    void Awake()
    {
        if (Fill == null)
            Fill = GetComponent<Image>();
    }

    public void SetProgress(float progress)
    {
        Progress = Mathf.Clamp01(progress);
        Fill.fillAmount = Progress;
    }

    public void SetColor(Color color)
    {
        Fill.color = color;
    }
}
