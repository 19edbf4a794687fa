/*
 * Slider callbacks; the SFX and music handlers both set the single global AudioListener volume.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioSettings : MonoBehaviour
{
    public void ChangeSFX(float value)
    {
        AudioListener.volume = value;
    }

    public void ChangeMusic(float value)
    {
        AudioListener.volume = value;
    }
}
