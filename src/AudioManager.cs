using UnityEngine;

/// <summary>
/// Plays music and sounds by clip name on the AudioManager of the loaded scene.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private static AudioManager instance;
    private static AudioManager Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<AudioManager>();
            return instance;
        }
    }
    [SerializeField]
    private AudioClip[] clips;
    [SerializeField]
    private AudioSource musicSource;
    [SerializeField]
    private AudioSource soundSource;

    /// <summary>
    /// Loops, replacing the music that plays.
    /// </summary>
    public static void PlayMusic(string name, float volume)
    {
        Instance.musicSource.clip = Instance.FindClip(name);
        Instance.musicSource.loop = true;
        Instance.musicSource.volume = volume;
        Instance.musicSource.Play();
    }

    public static void PlaySound(string name, float volume)
    {
        Instance.soundSource.PlayOneShot(Instance.FindClip(name), volume);
    }

    private AudioClip FindClip(string clipName)
    {
        foreach (AudioClip clip in clips)
        {
            if (clip.name == clipName)
                return clip;
        }
        return null;
    }
}
