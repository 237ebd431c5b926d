using UnityEngine;

/// <summary>
/// Plays the effect sounds of the story scenes, each after its delay.
/// </summary>
public static class AudioController
{
    /// <param name="name">The sound, e.g. "开门" plays "Sound/开门".</param>
    /// <param name="volume">The volume, from 0 to 1.</param>
    /// <param name="delay">Seconds to wait before it plays.</param>
    public static void Play(string name, float volume, float delay)
    {
        if (delay <= 0f)
        {
            AudioTool.PlaySound(name, volume);
            return;
        }
        LeanTween.delayedCall(delay, () => AudioTool.PlaySound(name, volume));
    }
}
