// Stand-in for UnityEngine's asset and media types: Sprite, Texture2D, Material, Font, AudioClip,
// AudioSource, Animator, Camera, Canvas, CanvasGroup. No drawing or sound: they hold what is set.
using System.Collections.Generic;

namespace UnityEngine;

public class Texture : Object
{
    public int width { get; set; }
    public int height { get; set; }
}

public class Texture2D : Texture
{
    public Texture2D() : this(2, 2)
    {
    }

    public Texture2D(int width, int height)
    {
        this.width = width;
        this.height = height;
    }

    /// <summary>Reads only the size, from a PNG or JPEG header.</summary>
    public bool LoadImage(byte[] d)
    {
        if (d.Length > 24 && d[0] == 0x89 && d[1] == (byte)'P')
        {
            width = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
            height = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
            return true;
        }
        for (int i = 2; d.Length > 10 && d[0] == 0xFF && d[1] == 0xD8 && i + 9 < d.Length && d[i] == 0xFF; i += 2 + (d[i + 2] << 8 | d[i + 3]))
        {
            if (d[i + 1] >= 0xC0 && d[i + 1] <= 0xC3)
            {
                height = d[i + 5] << 8 | d[i + 6];
                width = d[i + 7] << 8 | d[i + 8];
                return true;
            }
        }
        return false;
    }
}

public class Sprite : Object
{
    public Texture2D texture { get; private set; }
    public Rect rect { get; private set; }
    public Vector2 pivot { get; private set; }

    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
    {
        return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture?.name };
    }
}

public class Material : Object
{
    public Material()
    {
    }

    public Material(Material source)
    {
        color = source.color;
        name = source.name;
    }

    public Color color { get; set; } = Color.white;
}

public class Font : Object
{
}

public class AudioClip : Object
{
    public float length { get; set; }
}

/// <summary>Plays nothing; keeps the clip, volume, whether it plays and the last one-shot clip.</summary>
public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float volume = 1f;
    public bool mute;
    public bool loop;
    [System.NonSerialized] private bool playing;

    public bool isPlaying => playing && isActiveAndEnabled;
    public AudioClip lastOneShot { get; private set; }

    public void Play() => playing = clip != null;
    public void Stop() => playing = false;
    public void PlayOneShot(AudioClip c, float volumeScale = 1f) => lastOneShot = c;
}

public enum AnimatorUpdateMode
{
    Normal,
    AnimatePhysics,
    UnscaledTime
}

/// <summary>Keeps its parameters, the last trigger set and the last state played.</summary>
public class Animator : Behaviour
{
    [System.NonSerialized] private readonly Dictionary<string, object> parameters = new();

    public float speed = 1f;
    public AnimatorUpdateMode updateMode;
    public string lastTrigger { get; private set; }
    public string lastState { get; private set; }

    public void SetTrigger(string name) => parameters[lastTrigger = name] = true;
    public void ResetTrigger(string name) => parameters.Remove(name);
    public void SetBool(string name, bool value) => parameters[name] = value;
    public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
    public void SetInteger(string name, int value) => parameters[name] = value;
    public int GetInteger(string name) => parameters.TryGetValue(name, out object v) && v is int i ? i : 0;
    public void SetFloat(string name, float value) => parameters[name] = value;
    public void Play(string stateName, int layer = -1, float normalizedTime = 0f) => lastState = stateName;
}

public class Camera : Behaviour
{
    public float orthographicSize = 5f;

    /// <summary>The first enabled camera tagged MainCamera.</summary>
    public static Camera main => (Camera)Engine.FindAll(typeof(Camera)).Find(o => o is Camera c && c.enabled && c.CompareTag("MainCamera"));

    public Vector3 ScreenToWorldPoint(Vector3 p) => p;
    public Vector3 WorldToScreenPoint(Vector3 p) => p;
}

public enum RenderMode
{
    ScreenSpaceOverlay,
    ScreenSpaceCamera,
    WorldSpace
}

public class Canvas : Behaviour
{
    public RenderMode renderMode;
    public Camera worldCamera;
    public int sortingOrder;
    public bool overrideSorting;
    public float scaleFactor = 1f;
}

public class CanvasGroup : Behaviour
{
    public float alpha = 1f;
    public bool interactable = true;
    public bool blocksRaycasts = true;
}

public enum TextAnchor
{
    UpperLeft,
    UpperCenter,
    UpperRight,
    MiddleLeft,
    MiddleCenter,
    MiddleRight,
    LowerLeft,
    LowerCenter,
    LowerRight
}
