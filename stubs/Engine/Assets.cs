// Stand-in for UnityEngine's asset and media types: Sprite, Texture2D, Material, AudioClip,
// AudioSource, Animator, Camera, Canvas. No drawing or sound: they hold what is set.
namespace UnityEngine;

public class Texture2D : Object
{
    public Texture2D(int width, int height)
    {
        this.width = width;
        this.height = height;
    }

    public int width { get; private set; }
    public int height { get; private set; }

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
    public Rect rect { get; private set; }
    public Vector2 pivot { get; private set; }

    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect, pivot = pivot, name = texture?.name };
}

public class Material : Object
{
}

public class AudioClip : Object
{
}

/// <summary>Plays nothing; keeps the volume and the last one-shot clip.</summary>
public class AudioSource : Behaviour
{
    public float volume = 1f;

    public AudioClip lastOneShot { get; private set; }

    public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
}

public enum AnimatorUpdateMode
{
    UnscaledTime = 2
}

/// <summary>Plays nothing; keeps the update mode.</summary>
public class Animator : Behaviour
{
    public AnimatorUpdateMode updateMode;
    /// <summary>The last trigger set.</summary>
    public string trigger;

    public void SetTrigger(string name)
    {
        trigger = name;
    }
}

public class Camera : Behaviour
{
    /// <summary>The first enabled camera tagged MainCamera.</summary>
    public static Camera main => (Camera)Engine.FindFirst(c => c is Camera cam && cam.enabled && cam.CompareTag("MainCamera"));
}

public class Canvas : Behaviour
{
    public Camera worldCamera;
}
