// Stand-in for UnityEngine.Transform and RectTransform: a plain hierarchy of local values; world
// values are derived through the parents (translation, rotation, scale).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component, IEnumerable
{
    [NonSerialized] internal Transform parentT;
    [NonSerialized] internal readonly List<Transform> children = new();
    private Vector3 localPositionValue;
    private Quaternion localRotationValue = Quaternion.identity;
    private Vector3 localScaleValue = Vector3.one;

    public Transform parent
    {
        get => parentT;
        set => SetParent(value, true);
    }

    public Transform root => parentT is null ? this : parentT.root;
    public int childCount => children.Count;

    public Vector3 localPosition
    {
        get => localPositionValue;
        set => localPositionValue = value;
    }

    public Quaternion localRotation
    {
        get => localRotationValue;
        set => localRotationValue = value;
    }

    public Vector3 localScale
    {
        get => localScaleValue;
        set => localScaleValue = value;
    }

    public Vector3 position
    {
        get => parentT is null ? localPositionValue : parentT.TransformPoint(localPositionValue);
        set => localPositionValue = parentT is null ? value : parentT.InverseTransformPoint(value);
    }

    public Quaternion rotation
    {
        get => parentT is null ? localRotationValue : parentT.rotation * localRotationValue;
        set => localRotationValue = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
    }

    public Vector3 eulerAngles
    {
        get => rotation.eulerAngles;
        set => rotation = Quaternion.Euler(value);
    }

    public Vector3 localEulerAngles
    {
        get => localRotationValue.eulerAngles;
        set => localRotationValue = Quaternion.Euler(value);
    }

    public Vector3 lossyScale => parentT is null ? localScaleValue : Vector3.Scale(parentT.lossyScale, localScaleValue);

    public Vector3 TransformPoint(Vector3 p)
    {
        Vector3 v = localPositionValue + localRotationValue * Vector3.Scale(localScaleValue, p);
        return parentT is null ? v : parentT.TransformPoint(v);
    }

    public Vector3 InverseTransformPoint(Vector3 p)
    {
        Vector3 v = Quaternion.Inverse(localRotationValue) * ((parentT is null ? p : parentT.InverseTransformPoint(p)) - localPositionValue);
        return Divide(v, localScaleValue);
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
        Quaternion wr = rotation;
        parentT?.children.Remove(this);
        parentT = p;
        p?.children.Add(this);
        if (worldPositionStays)
        {
            position = wp;
            rotation = wr;
            localScaleValue = Divide(ws, p is null ? Vector3.one : p.lossyScale);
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

    public bool IsChildOf(Transform p) => this == p || (parentT is not null && parentT.IsChildOf(p));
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
    public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
}

/// <summary>anchoredPosition is the local position's x/y; rect comes from sizeDelta and pivot.</summary>
public sealed class RectTransform : Transform
{
    public enum Axis
    {
        Horizontal,
        Vertical
    }

    public Vector2 sizeDelta = new(100f, 100f);
    public Vector2 pivot = new(0.5f, 0.5f);
    public Vector2 anchorMin = new(0.5f, 0.5f);
    public Vector2 anchorMax = new(0.5f, 0.5f);

    public Vector2 anchoredPosition
    {
        get => localPosition;
        set => localPosition = new Vector3(value.x, value.y, localPosition.z);
    }

    public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

    public Vector2 offsetMin
    {
        get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
        set => SetOffsets(value, offsetMax);
    }

    public Vector2 offsetMax
    {
        get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
        set => SetOffsets(offsetMin, value);
    }

    private void SetOffsets(Vector2 min, Vector2 max)
    {
        sizeDelta = max - min;
        anchoredPosition = min + Vector2.Scale(sizeDelta, pivot);
    }

    public void SetSizeWithCurrentAnchors(Axis axis, float size)
    {
        if (axis == Axis.Horizontal) sizeDelta.x = size; else sizeDelta.y = size;
    }

    public void GetWorldCorners(Vector3[] corners)
    {
        Rect r = rect;
        corners[0] = TransformPoint(new Vector3(r.x, r.y));
        corners[1] = TransformPoint(new Vector3(r.x, r.y + r.height));
        corners[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height));
        corners[3] = TransformPoint(new Vector3(r.x + r.width, r.y));
    }
}

public static class RectTransformUtility
{
    public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
    {
        localPoint = rect.InverseTransformPoint(screenPoint);
        return true;
    }

    public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam = null) => rect.rect.Contains(rect.InverseTransformPoint(screenPoint));
}

public class UnityException : Exception
{
    public UnityException(string message) : base(message)
    {
    }
}
