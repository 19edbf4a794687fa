/*
 * Static relay events: calling ChangeMusicVolume or ChangeEffectsVolume tells subscribers such as
 * MusicController and SoundsController to re-read their volume from PlayerPrefs.
 */
using System;
using Valvalin;
using UnityEngine;

namespace Valvalin
{
    public static class SoundManager
    {
        public static event Action MusicVolumeChanged;
        public static event Action EffectsVolumeChanged;

        public static void ChangeMusicVolume()
        {
            if (MusicVolumeChanged != null)
            {
                MusicVolumeChanged();
            }
        }

        public static void ChangeEffectsVolume()
        {
            if (EffectsVolumeChanged != null)
            {
                EffectsVolumeChanged();
            }
        }
    }
}
