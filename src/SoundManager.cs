using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds by name at the set sound volume; silent while muted. Lives beside
/// GameContext, which calls Init once the settings exist.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;
    public AudioSource btnAudioSource;
    private AudioSource voiceAudioSource;
    private Dictionary<string, AudioClip> clips;

    public void Init()
    {
        Instance = this;
        clips = new Dictionary<string, AudioClip>();
        btnAudioSource = gameObject.AddComponent<AudioSource>();
        voiceAudioSource = gameObject.AddComponent<AudioSource>();
    }

    public void PlayAudio(string name)
    {
        Play(btnAudioSource, name);
    }

    public void PlayAudio(string name, float delay)
    {
        StartCoroutine(PlayLater(name, delay));
    }

    /// <summary>
    /// Voice lines on their own source; with uninterrupted true a line still playing is not cut
    /// off by the new one.
    /// </summary>
    public void PlayAudioUninterrupted(string name, bool uninterrupted)
    {
        if (uninterrupted && voiceAudioSource.isPlaying)
        {
            return;
        }
        Play(voiceAudioSource, name);
    }

    IEnumerator PlayLater(string name, float delay)
    {
        yield return new WaitForSeconds(delay);
        PlayAudio(name);
    }

    void Play(AudioSource source, string name)
    {
        if (SetManager.Instance.Mute)
        {
            return;
        }
        source.clip = GetClip(name);
        source.volume = SetManager.Instance.SoundVolume;
        source.Play();
    }

    /// <summary>
    /// Clips come from Resources/Sound; a name with no clip gets a blank clip of that name.
    /// </summary>
    AudioClip GetClip(string name)
    {
        AudioClip clip;
        if (!clips.TryGetValue(name, out clip))
        {
            clip = Resources.Load("Sound/" + name) as AudioClip;
            if (clip == null)
            {
                clip = AudioClip.Create(name, 1, 1, 44100, false);
            }
            clips[name] = clip;
        }
        return clip;
    }
}
