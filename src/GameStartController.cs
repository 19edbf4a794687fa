/*
 * Runs one-time startup setup, guarded by a static flag across scene loads. It sets the frame rate
 * and sleep timeout, then picks the quality level named High for screens taller than
 * ScreenHeightMaxQuality, and Normal otherwise.
 */
using Valvalin;
using UnityEngine;

public class GameStartController : MonoBehaviour
{
    public int TargetFPS = 60;
    public int ScreenHeightMaxQuality = 1080;
    public static bool IsInitialized;

    // Use this for initialization
    void Start()
    {
        if (IsInitialized)
        {
            return;
        }

        IsInitialized = true;

        Application.targetFrameRate = TargetFPS;
        Screen.sleepTimeout = 200;

        var qualities = QualitySettings.names;
        // If a name is not found, its index stays 0, so the first quality level is used.
        int high = 0;
        int normal = 0;

        for (var i = 0; i < qualities.Length; i++)
        {
            var q = qualities[i];
            if (q == "Normal")
            {
                normal = i;
            }
            if (q == "High")
            {
                high = i;
            }
        }

        if (Screen.height > ScreenHeightMaxQuality)
        {
            QualitySettings.SetQualityLevel(high, true);
        }
        else
        {
            QualitySettings.SetQualityLevel(normal, true);
        }
    }
}
