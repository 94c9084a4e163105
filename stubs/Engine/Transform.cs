// Stand-in for UnityEngine.Transform and RectTransform: a plain hierarchy of local values; world
// values are derived through the parents (translation and scale); a rotation is only held.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component
{
    [NonSerialized] internal Transform parentT;
    [NonSerialized] internal readonly List<Transform> children = new();

    public Transform parent => parentT;
    public int childCount => children.Count;
    public Vector3 localPosition { get; set; }
    public Vector3 localScale { get; set; } = Vector3.one;

    public Vector3 position
    {
        get => parentT is null ? localPosition : parentT.TransformPoint(localPosition);
        set => localPosition = parentT is null ? value : parentT.InverseTransformPoint(value);
    }

    public Quaternion rotation { get; set; }
    public Vector3 eulerAngles { get; set; }

    public Vector3 lossyScale => parentT is null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

    public Vector3 TransformPoint(Vector3 p)
    {
        Vector3 v = localPosition + Vector3.Scale(localScale, p);
        return parentT is null ? v : parentT.TransformPoint(v);
    }

    internal Vector3 InverseTransformPoint(Vector3 p)
    {
        Vector3 v = (parentT is null ? p : parentT.InverseTransformPoint(p)) - localPosition;
        return Divide(v, localScale);
    }

    private static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);

    public void SetParent(Transform p, bool worldPositionStays = true)
    {
        for (Transform t = p; t is not null; t = t.parentT)
        {
            if (t == this)
            {
                Debug.LogError("SetParent: a transform cannot be put under itself or its own child.");
                return;
            }
        }
        Vector3 wp = position, ws = lossyScale;
        parentT?.children.Remove(this);
        parentT = p;
        p?.children.Add(this);
        if (worldPositionStays)
        {
            position = wp;
            localScale = Divide(ws, p is null ? Vector3.one : p.lossyScale);
        }
        if (!go.isAsset)
        {
            Engine.SyncTree(go);
        }
    }

    public Transform GetChild(int index) => index >= 0 && index < children.Count ? children[index] : throw new UnityException("Transform child out of bounds");

    /// <summary>A child by name, or by a path of names below this one ("Panel/Title").</summary>
    public Transform Find(string n)
    {
        Transform t = this;
        foreach (string part in n.Split('/', StringSplitOptions.RemoveEmptyEntries))
        {
            t = t?.children.Find(c => c.name == part);
        }
        return t;
    }

    public int GetSiblingIndex() => parentT is null ? 0 : parentT.children.IndexOf(this);

    public void SetSiblingIndex(int index)
    {
        if (parentT is not null)
        {
            parentT.children.Remove(this);
            parentT.children.Insert(Math.Clamp(index, 0, parentT.children.Count), this);
        }
    }

    public void SetAsFirstSibling() => SetSiblingIndex(0);
    public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
}

/// <summary>rect comes from sizeDelta about a centred pivot.</summary>
public sealed class RectTransform : Transform
{
    public Vector2 sizeDelta = new(100f, 100f);
    public Vector2 anchorMin = new(0.5f, 0.5f);
    public Vector2 anchorMax = new(0.5f, 0.5f);

    public Rect rect => new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y);
}

public static class RectTransformUtility
{
    public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
    {
        // The camera is ignored and the answer is always true; Unity projects the screen point
        // through the camera onto the rect's plane and returns false when it misses that plane.
        localPoint = rect.InverseTransformPoint(screenPoint);
        return true;
    }
}

public class UnityException : Exception
{
    public UnityException(string message) : base(message)
    {
    }
}
