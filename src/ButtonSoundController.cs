/*
 * Button hook that forwards a click to the static SoundsController click effect.
 */
using UnityEngine;

public class ButtonSoundController : MonoBehaviour {
    public void PlayEffect()
    {
        SoundsController.ClickEffect();
    }
}
