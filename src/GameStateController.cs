/*
 * Drives in-level UI around game state: pause, speed toggle, game menu, and the win, lose, restart
 * and exit flows. It subscribes to GameProcessManager's win and lose events in Start and
 * unsubscribes in OnDestroy. Restart and exit first try an ad, a video after a win and otherwise
 * an interstitial. If no ad is shown they continue at once; otherwise ProcessAd continues when the
 * ad reports hide.
 */
using System;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

using Valvalin;


public class GameStateController : MonoBehaviour
{
    /// <summary>
    /// Chosen play speed (1 or 2), restored when play resumes; Time.timeScale itself is 0 while
    /// paused or in the menu.
    /// </summary>
    private float lastTimeScale;
    private Sprite _pauseButtonNormalSprite;
    private bool _isWin;
    private Color _buttonsColor;

    public GameObject GameMenuPanel;
    public UIEndGameScreenController WinGamePanel;
    public UIBackMaskController LoseGamePanel;

    public Button PauseButton;
    public Button ForwardButton;
    public Color ActiveButtonsColor = Color.white;

    void Start()
    {
        // Captured before any toggling so that the buttons can return to their normal tint.
        _buttonsColor = PauseButton.image.color;

        GameProcessManager.OnWinGame += OnWinGameHandler;
        GameProcessManager.OnLoseGame += OnLoseGameHandler;

        _pauseButtonNormalSprite = PauseButton.image.sprite;
        lastTimeScale = Time.timeScale;
    }

    private void OnLoseGameHandler()
    {
        Time.timeScale = 0;
        LoseGamePanel.Show();
    }

    private void OnWinGameHandler()
    {
        Time.timeScale = 0;
        _isWin = true;
        ProgressManager.SetLevelState(LevelManager.CurrentLevel, LevelStates.Completed);

        // One star for finishing, plus one at 5 or more lives, plus one at 10 or more; e.g. 7
        // lives gives 2 stars with the complete and half-health rewards.
        int stars = 1;

        ProgressManager.AddFunds(GameProcessManager.LevelCompleteReward);
        if (GameProcessManager.Lifes >= 5)
        {
            ProgressManager.AddFunds(GameProcessManager.LevelHalfHealthReward);
            stars += 1;
        }
        if (GameProcessManager.Lifes >= 10)
        {
            ProgressManager.AddFunds(GameProcessManager.LevelFullHealthReward);
            stars += 1;
        }

        ProgressManager.SetLevelScore(LevelManager.CurrentLevel, stars);
        WinGamePanel.Show(stars);

    }

    public void PauseGame()
    {
        // From PLAY this pauses; from any other state it resumes at the saved speed.
        if (GameProcessManager.State == GameStates.PLAY)
        {
            GameProcessManager.State = GameStates.PAUSED;
            lastTimeScale = Time.timeScale;

            Time.timeScale = 0;
            PauseButton.image.color = ActiveButtonsColor;
        }
        else
        {
            GameProcessManager.State = GameStates.PLAY;
            Time.timeScale = lastTimeScale;
            PauseButton.image.color = _buttonsColor;
        }
    }

    public void ShowGameMenu()
    {
        // State is left unchanged, which is how HideGameMenu tells whether to resume.
        Time.timeScale = 0;
        GameMenuPanel.GetComponent<UIBackMaskController>().Show();
    }

    public void HideGameMenu()
    {
        GameMenuPanel.GetComponent<UIBackMaskController>().Hide();
        // Restores the saved speed, unless the game is paused.
        if (GameProcessManager.State == GameStates.PLAY)
        {
            Time.timeScale = lastTimeScale;
        }
    }

    private static bool _needToShowAds = true;

    public void ResetGame()
    {
        ShowStaticAdsOnReset();
    }

    private void ContinueReset()
    {
        Time.timeScale = 1;
        LevelManager.ResetLevel();
        GameProcessManager.Reset();
    }

    public void ExitGame()
    {
        // Reset runs before any ad is shown, so the win and lose handlers are already detached
        // while the ad plays.
        GameProcessManager.Reset();

        if (_isWin)
        {
            ShowVideoAdsOnExit();
        }
        else
        {
            ShowStaticAdsOnExit();
        }
    }

    private void ShowVideoAdsOnExit()
    {
        if (ProgressManager.IsAds && HZVideoAd.isAvailable("default"))
        {
            HZVideoAd.setDisplayListener(ProcessAd);
            HZVideoAd.show("exit");
        }
        else
        {
            ShowStaticAds("exit");
        }
    }

    private void ShowStaticAdsOnExit()
    {
        ShowStaticAds("exit");
    }

    /// <summary>
    /// stateTag doubles as the continuation key: with no ad, exit or reset continues immediately,
    /// and with an ad, ProcessAd gets the tag back.
    /// </summary>
    private void ShowStaticAds(string stateTag)
    {
        if (ProgressManager.IsAds && HZInterstitialAd.isAvailable("default"))
        {
            HZInterstitialAd.setDisplayListener(ProcessAd);
            HZInterstitialAd.show(stateTag);
        }
        else
        {
            if (stateTag.Equals("exit"))
            {
                ContinueExit();
            }
            if (stateTag.Equals("reset"))
            {
                ContinueReset();
            }
        }
    }

    private void ShowStaticAdsOnReset()
    {
        ShowStaticAds("reset");
    }

    public void ProcessAd(string adState, string adTag)
    {
        // Only the hide state continues; any tag other than exit is treated as reset.
        if (adState.Equals("hide"))
        {
            if (adTag.Equals("exit"))
            {
                ContinueExit();
            }
            else
            {
                ContinueReset();
            }
        }
    }

    private void ContinueExit()
    {
        Time.timeScale = 1;
        LevelManager.LoadMap = true;
        // LevelManager stores Menu as CurrentLevel and opens LoadingScene, which then loads it
        // asynchronously.
        LevelManager.LoadMenuLevel("Menu");
    }

    public void ChangeSpeed()
    {
        // Flips between 1x and 2x using the saved speed rather than Time.timeScale, so it also
        // works while paused: saved 1 becomes 2, and anything else becomes 1. The new speed takes
        // effect now only in PLAY; otherwise it applies on resume.
        float speed;
        if (Math.Abs(lastTimeScale - 1) < 0.01f)
        {
            speed = 2;
            ForwardButton.image.color = ActiveButtonsColor;
        }
        else
        {
            speed = 1;
            ForwardButton.image.color = _buttonsColor;
        }

        if (GameProcessManager.State == GameStates.PLAY)
        {
            Time.timeScale = speed;
        }

        lastTimeScale = speed;
    }

    void OnDestroy()
    {
        GameProcessManager.OnWinGame -= OnWinGameHandler;
        GameProcessManager.OnLoseGame -= OnLoseGameHandler;
    }
}
