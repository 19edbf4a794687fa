/*
 * Keeps this object's music AudioSource volume matched to the saved MusicVolume preference,
 * reapplying it on each SoundManager.MusicVolumeChanged and unsubscribing on destroy.
 */
using Valvalin;
using UnityEngine;

public class MusicController : MonoBehaviour
{
    private AudioSource _audioSource;

    void Start()
    {
        SoundManager.MusicVolumeChanged += ChangeVolume;

        _audioSource = GetComponent<AudioSource>();

        ChangeVolume();
    }

    private void ChangeVolume()
    {
        _audioSource.volume = PlayerPrefs.GetFloat("MusicVolume", 1.0f);
    }

    void OnDestroy()
    {
        SoundManager.MusicVolumeChanged -= ChangeVolume;
    }
}
