/*
 * The exit button shows the "default" interstitial when one is available and quits once its
 * display listener reports "hide". If no ad is available, it quits at once.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIExitButtonController : MonoBehaviour
{
    public void ExitGame()
    {
        if (HZInterstitialAd.isAvailable("default"))
        {
            HZInterstitialAd.setDisplayListener(ProcessAd);
            HZInterstitialAd.show("default");
        }
        else
        {
            Application.Quit();
        }
    }

    public void ProcessAd(String adState, String adTag)
    {
        // Other ad states, such as a show or a click, leave the game running.
        if (adState.Equals("hide"))
        {
            Application.Quit();
        }
    }

}
