/*
 * Checks the rules beneath the menu jobs: saved progress in PlayerPrefs, funds and their change
 * event, lives and win or lose state in GameProcessManager, and how turret levels apply bought
 * upgrades. All of this state is static, so the constructor wipes the saved prefs and the
 * allowed-upgrade list before each test. The upgrade tests store upgrade states first and then
 * call ApplyUpgrades, which sets the stats and IsAvailable checked afterward.
 */
using System.Collections.Generic;
using UnityEngine;
using Valvalin;
using Xunit;

// The game keeps its state in statics: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The rules that the jobs rest on: saved progress, the level's game state and the upgrade maths.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test begins with an empty save and no
    /// allowed upgrades.
    /// </summary>
    public RuleTests()
    {
        PlayerPrefs.DeleteAll();
        GameProcessManager.AllowedUpgrades = new List<string>();
    }

    [Fact]
    public void ProgressKeepsItsKeysApartAndReadsMissingOnesAsZero()
    {
        // Keys that are missing read as the zero states, Locked and Closed.
        Assert.Equal(UpgradeStates.Locked, ProgressManager.GetUpgrade("MainDamage1"));
        Assert.Equal(LevelStates.Closed, ProgressManager.GetLevelState("Level_01"));

        ProgressManager.SetLevelState("Level_01", LevelStates.Completed);
        ProgressManager.SetLevelScore("Level_01", 2);
        ProgressManager.SetUpgrade("MainDamage1", UpgradeStates.Sold);

        Assert.Equal(LevelStates.Completed, ProgressManager.GetLevelState("Level_01"));
        Assert.Equal(2, ProgressManager.GetLevelScore("Level_01"));
        // Reading with a default of -1 proves that the keys "levelLevel_01" and
        // "level_scoreLevel_01" really exist.
        Assert.Equal((int)LevelStates.Completed, PlayerPrefs.GetInt("levelLevel_01", -1));
        Assert.Equal(2, PlayerPrefs.GetInt("level_scoreLevel_01", -1));
        Assert.Equal(UpgradeStates.Sold, ProgressManager.GetUpgrade("MainDamage1"));
        // Selling MainDamage1 leaves MainDamage2 untouched, so each upgrade has its own key.
        Assert.Equal(UpgradeStates.Locked, ProgressManager.GetUpgrade("MainDamage2"));
    }

    [Fact]
    public void FundsAreSpentOnlyWhenTheyCoverThePriceAndEachChangeIsAnnounced()
    {
        var changes = 0;
        ProgressManager.OnFundsChangedHandler count = () => changes++;
        ProgressManager.OnFundsChange += count;
        try
        {
            ProgressManager.AddFunds(100);
            // Adding 100 raises one change. Spending 150 is refused, so the funds stay at 100 and
            // no second change is raised.
            ProgressManager.SpentFunds(150);
            Assert.Equal(100, ProgressManager.GetFunds());
            Assert.Equal(1, changes);

            ProgressManager.SpentFunds(100);
            // Spending exactly the whole balance is allowed: 100 minus 100 leaves 0 and raises the
            // second change.
            Assert.Equal(0, ProgressManager.GetFunds());
            Assert.Equal(2, changes);

            ProgressManager.SetFunds(7);
            Assert.Equal(7, ProgressManager.GetFunds());
            // SetFunds changes the balance but raises no change event.
            Assert.Equal(2, changes);
        }
        finally
        {
            // The event is static, so the handler is removed even when an assert fails.
            ProgressManager.OnFundsChange -= count;
        }
    }

    [Fact]
    public void LivesStopAtZeroAndALateWinIsIgnored()
    {
        GameProcessManager.Reset();
        var wins = 0;
        GameProcessManager.OnWinGame += () => wins++;
        GameProcessManager.SetLifes(3);

        GameProcessManager.RemoveLife(5);
        GameProcessManager.RemoveLife(1);
        // 3 minus 5 gives -2. Once lives are at zero or below, the next RemoveLife(1) is ignored
        // and -2 stays.
        Assert.Equal(-2, GameProcessManager.Lifes);

        GameProcessManager.WinGame();
        Assert.Equal(0, wins);
        // With no lives left, WinGame raises no win and the state stays PLAY. LoseGame can still
        // end the game.
        Assert.Equal(GameStates.PLAY, GameProcessManager.State);

        GameProcessManager.LoseGame();
        Assert.Equal(GameStates.GAMEOVER, GameProcessManager.State);
    }

    [Fact]
    public void ResetStartsPlayAgainAndDropsListenersAndTheTileTarget()
    {
        var calls = 0;
        GameProcessManager.OnMoneyChanged += () => calls++;
        GameProcessManager.OnWinGame += () => calls++;
        GameProcessManager.State = GameStates.GAMEOVER;
        GunsTowerController.LastTileToKill = new GameObject("Tile").AddComponent<TileController>();

        // Reset removes the money and win listeners added above and clears LastTileToKill, so the
        // calls that follow reach no handler.
        GameProcessManager.Reset();
        GameProcessManager.SetLifes(10);
        GameProcessManager.AddMoney(5);
        GameProcessManager.WinGame();

        Assert.Equal(0, calls);
        Assert.Null(GunsTowerController.LastTileToKill);
    }

    [Fact]
    public void GunLevelNeedsItsUpgradeBoughtAndAllowedAndScalesByRatiosButAddsPenetrationAndSplash()
    {
        var level = new GunsTurretLevelInfo
        {
            UpgradeName = "MG2", Damage = 10, Firerate = 100, Range = 2, PenetrationCount = 1, SplashDamage = 0.25f,
            Upgrades = new[]
            {
                new GunsTurretUpgrade { UpgradeName = "MainDamage1", Damage = 0.2f, Firerate = 0.1f, Range = 0.5f, Penetration = 2, Splash = 0.5f },
                new GunsTurretUpgrade { UpgradeName = "MainDamage2", Damage = 0.5f },
                new GunsTurretUpgrade { UpgradeName = "MainRange1", Damage = 1f }
            }
        };
        ProgressManager.SetUpgrade("MG2", UpgradeStates.Sold);
        ProgressManager.SetUpgrade("MainDamage1", UpgradeStates.Sold);
        ProgressManager.SetUpgrade("MainDamage2", UpgradeStates.Sold);
        ProgressManager.SetUpgrade("MainRange1", UpgradeStates.Available);

        level.ApplyUpgrades();

        // MG2 is sold but not in AllowedUpgrades, so the level is not available.
        Assert.False(level.IsAvailable);
        // Only sold upgrades count, so MainRange1, which is merely Available, is ignored. Ratios
        // multiply: damage 10 × 1.2 × 1.5 = 18, fire rate 100 × 1.1 = 110, range 2 × 1.5 = 3.
        // Penetration and splash add: 1 + 2 = 3 and 0.25 + 0.5 = 0.75.
        Assert.Equal(18, level.Damage, 3);
        Assert.Equal(110, level.Firerate, 3);
        Assert.Equal(3, level.Range, 3);
        Assert.Equal(3, level.PenetrationCount);
        Assert.Equal(0.75f, level.SplashDamage, 3);

        GameProcessManager.AllowedUpgrades.Add("MG2");
        // MG2 is still saved as Sold from above. Adding it to AllowedUpgrades is what makes this
        // level available.
        var allowed = new GunsTurretLevelInfo { UpgradeName = "MG2", Upgrades = new GunsTurretUpgrade[0] };
        allowed.ApplyUpgrades();
        Assert.True(allowed.IsAvailable);
    }

    [Fact]
    public void FreezeLevelNeedsItsUpgradeAllowedAndScalesTheSlowAndRange()
    {
        var level = new FreezeDronLevelInfo
        {
            UpgradeName = "FreezeLevel1", FrostFactor = 0.5f, Range = 2,
            Upgrades = new[] { new FreezeTowerUpgrade { UpgradeName = "FreezeLevel1Power1", FrostFactor = 0.2f, Range = 0.1f } }
        };
        ProgressManager.SetUpgrade("FreezeLevel1", UpgradeStates.Sold);
        ProgressManager.SetUpgrade("FreezeLevel1Power1", UpgradeStates.Sold);

        level.ApplyUpgrades();
        Assert.False(level.IsAvailable);
        // The slow is lowered by the ratio, 0.5 × (1 − 0.2) = 0.4, and the range is raised by it,
        // 2 × 1.1 = 2.2.
        Assert.Equal(0.4f, level.FrostFactor, 4);
        Assert.Equal(2.2f, level.Range, 4);

        GameProcessManager.AllowedUpgrades.Add("FreezeLevel1");
        var allowed = new FreezeDronLevelInfo { UpgradeName = "FreezeLevel1", Upgrades = new FreezeTowerUpgrade[0] };
        allowed.ApplyUpgrades();
        Assert.True(allowed.IsAvailable);
    }

    [Fact]
    public void TeleportLevelNeedsOnlyItsUpgradeBoughtAndAddsFlatBonuses()
    {
        var level = new TeleportDronLevelInfo
        {
            UpgradeName = "PortalLevel1", WorkTime = 5, Damage = 1,
            Upgrades = new[]
            {
                new TeleportTowerUpgrade { UpgradeName = "PortalLevel1Quantity1", Time = 2, Damage = 3 },
                new TeleportTowerUpgrade { UpgradeName = "PortalLevel1Damage1", Time = 10, Damage = 10 }
            }
        };
        ProgressManager.SetUpgrade("PortalLevel1", UpgradeStates.Sold);
        ProgressManager.SetUpgrade("PortalLevel1Quantity1", UpgradeStates.Sold);

        level.ApplyUpgrades();

        // AllowedUpgrades is empty here, yet the level is available because its own upgrade is
        // sold.
        Assert.True(level.IsAvailable);
        // Bonuses are flat. WorkTime 5 + 2 = 7 and damage 1 + 3 = 4, while the Damage1 upgrade was
        // never sold and adds nothing.
        Assert.Equal(7, level.WorkTime, 4);
        Assert.Equal(4, level.Damage, 4);
    }
}
