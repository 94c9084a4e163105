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

    public int width { get; }
    public int height { get; }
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
