/*
 * Plays a clip from Clips once through Source, matched by exact asset name and skipping null
 * entries (an unknown name is only logged), with Awake publishing the instance and falling back to
 * this object's AudioSource.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds by name from Clips.
/// </summary>
public class SoundController : MonoBehaviour
{
    public static SoundController Instance;

    public AudioSource Source;
    public List<AudioClip> Clips = new List<AudioClip>();

    void Awake()
    {
        Instance = this;
        if (Source == null)
            Source = GetComponent<AudioSource>();
    }

    public void PlaySound(string name)
    {
        AudioClip clip = Clips.Find(c => c != null && c.name == name);
        if (clip == null)
        {
            Debug.Log("Sound not found: " + name);
            return;
        }
        Source.PlayOneShot(clip);
    }
}
