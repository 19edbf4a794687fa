/*
 * Volume slider. Awake loads its value from PlayerPrefs under SliderPrefName, defaulting to 0.7.
 * Each setter saves music or effects volume under a fixed key and has SoundManager apply it, so
 * the slider shows the saved value only if SliderPrefName matches that key.
 */
using Valvalin;
using UnityEngine;
using UnityEngine.UI;

public class UISoundSlidersController : MonoBehaviour
{
    private Slider _slider;
    public string SliderPrefName;

    private void Awake()
    {
        _slider = GetComponent<Slider>();
        _slider.value = PlayerPrefs.GetFloat(SliderPrefName, 0.7f);
    }

    public void SetMusicVolume(float value)
    {
        PlayerPrefs.SetFloat("MusicVolume", value);
        PlayerPrefs.Save();
        SoundManager.ChangeMusicVolume();
    }

    public void SetEffectsVolume(float value)
    {
        PlayerPrefs.SetFloat("EffectsVolume", value);
        PlayerPrefs.Save();
        SoundManager.ChangeEffectsVolume();
    }
}
