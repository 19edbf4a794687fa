/*
 * Holds per-level game state in static fields: money, lives, play state, path, screen anchors,
 * rewards and allowed upgrades. Money changes go through AddMoney and SpendMoney, which raise
 * OnMoneyChanged. WinGame and LoseGame set GAMEOVER and raise their events. Reset restores PLAY
 * and clears all three subscriber lists, but leaves Money and Lifes for LevelSettingsInitializer
 * to set.
 */
using System.Collections.Generic;
using Valvalin;
using UnityEngine;

public static class GameProcessManager
{
    #region Delegates

    public delegate void MoneyChangedEvent();
    public static event MoneyChangedEvent OnMoneyChanged;

    public delegate void GameWinHandler();
    public delegate void GameLoseHandler();

    public static event GameWinHandler OnWinGame;
    public static event GameWinHandler OnLoseGame;

    #endregion

    #region Fields

    public static PathPoint[] Path;

    public static GameStates State;

    public static int Money = 0;
    public static int Lifes = 10;

    public static int Funds = 0;

    public static int MgMaxLevel = 3;
    public static int CannonMaxLevel = 3;
    public static int SniperMaxLevel = 3;
    public static int FreezeMaxLevel = 3;

    public static Vector3 BottomAnchor;
    public static Vector3 TopAnchor;
    public static Vector3 LeftAnchor;
    public static Vector3 RightAnchor;

    public static int LevelCompleteReward;
    public static int LevelHalfHealthReward;
    public static int LevelFullHealthReward;

    public static List<string> AllowedUpgrades = new List<string>();

    #endregion

    #region Public functions

    /// <summary>
    /// Add reward to player
    /// </summary>
    /// <param name="reward"></param>
    public static void AddMoney(int reward)
    {
        Money += reward;
        if (OnMoneyChanged != null)
        {
            OnMoneyChanged();
        }
    }

    /// <summary>
    /// Spend money by tower
    /// </summary>
    /// <param name="count"></param>
    public static void SpendMoney(int count)
    {
        // Subtracts without a balance check, so checking that the player can afford it is up to
        // the caller.
        Money -= count;

        if (OnMoneyChanged != null)
        {
            OnMoneyChanged();
        }
    }

    /// <summary>
    /// Removes lifes when enemy are attacking base and defeated
    /// </summary>
    public static void RemoveLife(int damage)
    {
        // Once lives are zero or less, further damage is ignored, but a single hit can still go
        // past zero, e.g. 2 lives and damage 3 gives -1.
        if (Lifes <= 0)
        {
            return;
        }

        Lifes -= damage;
    }

    /// <summary>
    /// Win in current game
    /// </summary>
    public static void WinGame()
    {
        // A win is ignored when no lives remain, so the state stays unchanged and no win handlers
        // run.
        if (Lifes <= 0)
        {
            return;
        }
        State = GameStates.GAMEOVER;
        if (OnWinGame != null)
        {
            OnWinGame();
        }
    }

    /// <summary>
    /// Lose in current game
    /// </summary>
    public static void LoseGame()
    {
        State = GameStates.GAMEOVER;
        if (OnLoseGame != null)
        {
            OnLoseGame();
        }
    }

    public static void SetMoney(int startFunds)
    {
        Money = startFunds;
    }

    public static void SetLifes(int startLifes)
    {
        Lifes = startLifes;
    }

    #endregion

    #region Static functions

    /// <summary>
    /// Reset staic data when level starts
    /// </summary>
    public static void Reset()
    {
        State = GameStates.PLAY;
        GunsTowerController.ResetStaticFields();

        // Dropping all subscribers keeps handlers on objects from the previous scene from being
        // invoked after a reload.
        OnMoneyChanged = null;
        OnWinGame = null;
        OnLoseGame = null;
    }
    #endregion
}
