using System.IO;
using UnityEngine;

/// <summary>
/// Music and sounds of the game: the music plays on one source, the sounds on another, each at its
/// volume setting, which is kept in PlayerPrefs. Clips are found by file name, e.g. "MainScene.mp3"
/// plays "Music/MainScene".
/// </summary>
public static class AudioTool
{
    private const string MusicVolumeKey = "MusicVolume";
    private const string SoundVolumeKey = "SoundVolume";
    /// <summary>Seconds a music fades in.</summary>
    private const float FadeTime = 1f;

    /// <summary>Whether the scene entered is the main scene (true) or a battle (false).</summary>
    public static bool MainScene = true;

    private static AudioSource music;
    private static AudioSource sound;
    private static float _musicVolume = 1f;
    private static float _soundVolume = 1f;
    /// <summary>The share of the music volume the current music plays at.</summary>
    private static float trackVolume = 1f;
    /// <summary>The fade-in running, or -1.</summary>
    private static int fadeId = -1;

    public static void Init(AudioSource music, AudioSource sound)
    {
        AudioTool.music = music;
        AudioTool.sound = sound;
        _musicVolume = PlayerPrefs.GetFloat(MusicVolumeKey, 1f);
        _soundVolume = PlayerPrefs.GetFloat(SoundVolumeKey, 1f);
    }

    public static float musicVolume
    {
        get { return _musicVolume; }
        set
        {
            _musicVolume = value;
            if (music != null)
            {
                StopFade();
                music.volume = _musicVolume * trackVolume;
            }
        }
    }

    public static float soundVolume
    {
        get { return _soundVolume; }
        set { _soundVolume = value; }
    }

    public static void SaveVolumeSetting()
    {
        PlayerPrefs.SetFloat(MusicVolumeKey, _musicVolume);
        PlayerPrefs.SetFloat(SoundVolumeKey, _soundVolume);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Plays the music at the share volume of the music volume; a music already playing goes on.
    /// Before Init (no sources yet) nothing plays.
    /// </summary>
    public static void PlayMusic(string name, bool loop = true, bool fade = false, float volume = 1f)
    {
        if (music == null)
        {
            return;
        }
        string clipName = Path.GetFileNameWithoutExtension(name);
        if (music.clip == null || music.clip.name != clipName)
        {
            music.Stop();
            music.clip = Resources.Load<AudioClip>("Music/" + clipName);
        }
        trackVolume = volume;
        music.loop = loop;
        StopFade();
        if (fade)
        {
            music.volume = 0f;
            fadeId = LeanTween.value(music.gameObject, SetMusicVolume, 0f, _musicVolume * trackVolume, FadeTime).id;
        }
        else
        {
            music.volume = _musicVolume * trackVolume;
        }
        if (!music.isPlaying)
        {
            music.Play();
        }
    }

    public static void PlaySound(string name)
    {
        PlaySound(name, _soundVolume);
    }

    /// <summary>Plays the sound once at the volume. Before Init nothing plays.</summary>
    public static void PlaySound(string name, float volume)
    {
        if (sound == null)
        {
            return;
        }
        sound.clip = Resources.Load<AudioClip>("Sound/" + Path.GetFileNameWithoutExtension(name));
        sound.volume = volume;
        sound.loop = false;
        sound.Play();
    }

    private static void StopFade()
    {
        if (fadeId >= 0)
        {
            LeanTween.cancel(fadeId);
            fadeId = -1;
        }
    }

    private static void SetMusicVolume(float value)
    {
        music.volume = value;
    }
}
