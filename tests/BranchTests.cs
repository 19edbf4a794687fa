using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Valvalin;
using Xunit;

/// <summary>
/// The branches that the level's jobs rest on and that a job test does not take.
/// </summary>
public class BranchTests
{
    [Fact]
    public void ALockedTowerButtonStaysDisabledWhateverTheMoney()
    {
        Game.Level(true);
        Game.Tap("Simple1");
        GameProcessManager.AddMoney(1000);
        Assert.False(Game.Get<Button>("SniperButton").interactable);
        Assert.False(Game.Get<Button>("FreezeButton").interactable);
        Assert.True(Game.Get<Button>("MGButton").interactable);
    }

    [Fact]
    public void TheNextLevelIsLockedUntilBoughtThenPricedThenMax()
    {
        Game.Level(true);
        Game.Build<GunsTowerController>("Simple1", "CannonButton");
        Game.Tap("CannonClicker");
        Assert.Equal("LOCKED", Game.Get<Text>("UpgradePrice").text);

        Game.Level(true, "MainEnergy5");
        var cannon = Game.Build<GunsTowerController>("Simple1", "CannonButton");
        Game.Tap("CannonClicker");
        Assert.Equal("$90", Game.Get<Text>("UpgradePrice").text);
        Assert.False(Game.Get<Button>("UpgradeButton").interactable);
        GameProcessManager.AddMoney(100);
        Assert.True(Game.Get<Button>("UpgradeButton").interactable);
        Game.Tap("UpgradeButton");
        Assert.Equal(1, cannon.CurrentLevel);
        Assert.Equal("MAX", Game.Get<Text>("UpgradePrice").text);
    }

    [Fact]
    public void AGunTowerAimsAtTheEnemyNearestTheBaseButPrefersTheSelectedTile()
    {
        Game.Level(true);
        var mg = Game.Build<GunsTowerController>("Simple1", "MGButton");
        var together = 0;
        for (var frame = 0; frame < 400 && together < 10; frame++)
        {
            Game.Run(0.02f);
            var inRange = Game.Enemies().Where(enemy => enemy.IsAlive && Vector2.Distance(enemy.transform.position, mg.transform.position) < 2.4f).ToList();
            if (inRange.Count > 1)
            {
                together++;
                Assert.Same(inRange.OrderBy(enemy => enemy.DistanceToBaseReal).First(), mg.CurrentEnemy);
            }
        }
        Assert.Equal(10, together);

        Game.Tap("Rock1");
        Game.Run(1);
        Assert.NotNull(mg.CurrentEnemy);
        Assert.Same(Game.Get<TileController>("Rock1"), mg.CurrentTileToKill);
        Assert.True(Game.Field<float>(mg.CurrentTileToKill, "_currentHealth") < 40);
    }

    [Fact]
    public void FreezeSlowsOnceWhileEnemiesStayAndIsUndoneOnLevelUpAndSale()
    {
        Game.Level(true, "FreezeLevel1", "FreezeLevel2");
        var freeze = Game.Build<FreezeTowerController>("Simple1", "FreezeButton");
        Game.Run(3.5f);
        var trooper = Game.Enemies().First();
        Assert.Equal(0.5f, Game.Field<float>(trooper, "SpeedRatio"), 3);
        Game.Tap("FreezeClicker");
        Game.Tap("UpgradeButton");
        Assert.Equal(1, freeze.CurrentLevel);
        Game.Run(0.1f);
        Assert.Equal(0.4f, Game.Field<float>(trooper, "SpeedRatio"), 3);
        Game.Tap("SellButton");
        Assert.Equal(1, Game.Field<float>(trooper, "SpeedRatio"), 3);
    }

    [Fact]
    public void APenetratingBulletDealsAFifthOfItsDamageToATile()
    {
        Game.Level(true, "MainFirerate1");
        Game.Build<GunsTowerController>("Simple1", "SniperButton");
        Game.Tap("Rock1");
        Game.Run(2.2f);
        Assert.Equal(40 - 60 / 5f, Game.Field<float>(Game.Get<TileController>("Rock1"), "_currentHealth"), 3);
    }

    [Fact]
    public void AWinWithFiveLivesLeftEarnsTwoStarsAndTheHalfHealthReward()
    {
        Game.Level(true);
        GameProcessManager.Lifes = 14;
        Game.Run(45);
        Assert.Equal(5, GameProcessManager.Lifes);
        Assert.Equal(2, ProgressManager.GetLevelScore("Level_01"));
        Assert.Equal(120, ProgressManager.GetFunds());
        Assert.Equal("20", Game.Get<Text>("FullHealthReward").text);
        Assert.Equal("+$120", Game.Get<Text>("TotalReward").text);
    }

    [Fact]
    public void AReusedExplosionDamagesAgainWhatItHitBefore()
    {
        Game.Level(true);
        Game.Run(2);
        var trooper = Game.Enemies().First();
        for (var blast = 1; blast <= 2; blast++)
        {
            var explosion = PathologicalGames.PoolManager.Pools["Explosions"].Spawn(Game.Find("Explosion").transform, trooper.transform.position, Quaternion.identity);
            explosion.GetComponent<BombExplosionController>().SetSettings(10, 1);
            Game.Run(0.4f);
            Assert.Single(Player.Objects, go => go.name == "Explosion(Clone)");
            Assert.Equal(30 - 10 * blast, Game.Field<float>(trooper, "CurrentHealth"));
        }
    }

    [Fact]
    public void TheTutorialIsHiddenWithoutPausingOnACompletedLevel()
    {
        Game.Level(true);
        Assert.False(Game.Find("Tutorial").activeSelf);
        Assert.Equal(GameStates.PLAY, GameProcessManager.State);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void AnOpenCloudIgnoresASecondShowAndOtherTileTaps()
    {
        Game.Level(true);
        Game.Tap("Simple1");
        Game.Tap("Simple3");
        Game.Get<UISimpleTowerCloudController>("SimpleCloud").Show(Game.Get<TileController>("Simple3"));
        Game.Tap("MGButton");
        Assert.True(Game.Get<TileController>("Simple1").TowerPlaced);
        Assert.False(Game.Get<TileController>("Simple3").TowerPlaced);
        Game.Run(0.4f);
        Game.Tap("Road2");
        Assert.True(Game.Find("RoadCloud").activeSelf);
    }
}
