/*
 * Shares one effects AudioSource and click clip statically so that any button can call
 * ClickEffect. The volume follows the EffectsVolume preference and updates on
 * SoundManager.EffectsVolumeChanged.
 */
using Valvalin;
using UnityEngine;

public class SoundsController : MonoBehaviour
{
    public AudioClip ButtonsClickSound;

    public static AudioClip ButtonsClickSoundStatic;
    private static AudioSource _audioSource;

    void Start()
    {
        SoundManager.EffectsVolumeChanged += ChangeVolume;

        _audioSource = GetComponent<AudioSource>();

        ButtonsClickSoundStatic = ButtonsClickSound;

        ChangeVolume();
    }

    private void ChangeVolume()
    {
        _audioSource.volume = PlayerPrefs.GetFloat("EffectsVolume", 1.0f);
    }

    public static void ClickEffect()
    {
        // Skips the click while the source is still playing, so rapid clicks don't stack.
        if (_audioSource.isPlaying == false)
        {
            _audioSource.PlayOneShot(ButtonsClickSoundStatic);
        }
    }

    void OnDestroy()
    {
        SoundManager.EffectsVolumeChanged -= ChangeVolume;
    }
}
