/*
 * Serializable settings for one named sound; source is hidden from the Inspector, so only name,
 * clip, volume, pitch and loop are edited there.
 */
using UnityEngine.Audio;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class Sound
{
    public string name;

    public AudioClip clip;
    [Range(0f, 1f)] public float volume;
    [Range(.1f, 3f)] public float pitch;

    [HideInInspector] public AudioSource source;
    public bool loop;
}
