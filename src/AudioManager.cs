using UnityEngine;

/// <summary>
/// Indexes into AudioManager.clips.
/// </summary>
public enum AudioID
{
    Complete = 2
}

/// <summary>
/// Plays the sound effects. Lives on the kept GameManager object and starts muted when the mute
/// setting is saved.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public AudioSource source;
    public AudioClip[] clips;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        source.mute = PlayerPrefsManager.Mute;
    }

    public static void PlaySFX(int i)
    {
        instance.source.PlayOneShot(instance.clips[i]);
    }

    public static void MuteAllAudio()
    {
        instance.source.mute = true;
    }

    public static void UnmuteAudio()
    {
        instance.source.mute = false;
    }
}
