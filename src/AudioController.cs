/*
 * Keeps the music and sound switches in PlayerPrefs as 1 or 0, reading a missing key as on. Plays
 * one clip at a time through a single AudioSource made on first use.
 */
using UnityEngine;

/// <summary>
/// Music and sound switches, kept in PlayerPrefs and on by default, and the button sounds.
/// </summary>
public static class AudioController
{
    private static AudioSource source;

    public static bool IsMusicEnabled()
    {
        return PlayerPrefs.GetInt("MusicEnabled", 1) == 1;
    }
    public static bool IsSoundsEnabled()
    {
        return PlayerPrefs.GetInt("SoundsEnabled", 1) == 1;
    }
    public static void EnableMusic(bool enable)
    {
        PlayerPrefs.SetInt("MusicEnabled", enable ? 1 : 0);
    }
    public static void EnableSounds(bool enable)
    {
        PlayerPrefs.SetInt("SoundsEnabled", enable ? 1 : 0);
    }

    public static void PlaySound(AudioClip clip)
    {
        if (!IsSoundsEnabled()) return;
        if (source == null)
        {
            GameObject go = new GameObject("AudioController");
            // The source is kept across scene loads, so one source serves the whole run; each new
            // clip replaces whatever was playing.
            Object.DontDestroyOnLoad(go);
            source = go.AddComponent<AudioSource>();
        }
        source.clip = clip;
        source.Play();
    }
}
