using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays UI sounds through uiSource, and game sounds through worldSource moved to where they
/// happen. A sound with no clip set plays nothing.
/// </summary>
public class SoundManager : Manager<SoundManager>
{
    public enum GameSound
    {
        PICKUP_DEFAULT,
        MISSILE_BLAST,
        MODULE_SHATTER,
        MODULE_BREAK,
        MODULE_DEATH,
        PROJECTILE_IMPACT,
    }

    public AudioSource uiSource;
    public AudioSource worldSource;
    public Dictionary<UISound, AudioClip> uiSounds = new Dictionary<UISound, AudioClip>();
    public Dictionary<GameSound, AudioClip> gameSounds = new Dictionary<GameSound, AudioClip>();

    public static void PlayUI(UISound s)
    {
        AudioClip clip;
        if (Instance.uiSounds.TryGetValue(s, out clip))
        {
            Instance.uiSource.PlayOneShot(clip);
        }
    }

    public static void PlaySound(GameSound s, Vector3 position, float volume)
    {
        AudioClip clip;
        if (Instance.gameSounds.TryGetValue(s, out clip))
        {
            Instance.worldSource.transform.position = position;
            Instance.worldSource.PlayOneShot(clip, volume);
        }
    }
}
