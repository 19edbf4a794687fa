/*
 * Exposes the inspector-assigned effects AudioSource statically on Start, with its volume read
 * from the EffectsVolume preference (default 1).
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioSource globalAudioSource;
    public AudioSource[] sources;

    public static AudioSource GlobalAudioSource;

    // Use this for initialization
    void Start()
    {
        GlobalAudioSource = globalAudioSource;
        GlobalAudioSource.volume = PlayerPrefs.GetFloat("EffectsVolume", 1f);
    }
}
