using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Valvalin;
using Xunit;

/// <summary>
/// One test for each job of the level scene (shared/JOBS.md 11 to 22), played through the
/// example's Level_01.
/// </summary>
public class LevelJobTests
{
    [Fact]
    public void Job11LevelStartSetsMoneyLivesAnchorsRewardsAndRegistries()
    {
        Game.Level(true);
        Assert.Equal("150", Game.Get<Text>("Money").text);
        Assert.Equal("10", Game.Get<Text>("Lives").text);
        Assert.Equal(10.8f, GameProcessManager.RightAnchor.x);
        Assert.Equal(20, GameProcessManager.LevelHalfHealthReward);
        Assert.Equal(-5.76f, GroundController.GetLeftBorder(), 3);
        Assert.Equal(12.5253f, Game.Get<PathController>("Path").Length, 3);
        Assert.Equal(2, PrefabManager.Enemies.Count);
        Assert.Equal(3, FxManager.Particles.Count);
        Assert.Equal(-320, Game.Get<SpriteRenderer>("Tree").sortingOrder);
        Assert.Equal("Above enemies", Game.Get<Renderer>("bullet_explosion").sortingLayerName);
        Assert.Null(Game.Get<AdsInitializer>("Ads").BannerView);
    }

    [Fact]
    public void Job12WavesSendEnemiesAlongThePathToTheBaseAndNoLivesLoseTheGame()
    {
        Game.Level(true);
        Game.Run(1.2f);
        Assert.Equal("WAVE 1/2", Game.Get<Text>("WavesInfo").text);
        Assert.Equal("WAVE 1", Game.Get<Text>("WaveText").text);
        var first = Game.Enemies().First();
        Assert.True(first is TrooperController);
        Game.Run(3);
        Assert.Equal(0.64f, first.transform.position.y, 2);
        Assert.InRange(first.transform.position.x, -3.5f, -2.5f);
        Game.Run(4);
        Assert.Equal(0.64f, first.transform.position.x, 2);
        Assert.True(first.transform.position.y < 0);
        Assert.Equal(first.transform.position.y + 4.48f, first.DistanceToBaseReal, 0.001f);

        Game.Run(8);
        Assert.Equal(7, GameProcessManager.Lifes);
        Assert.Equal("WAVE 2/2", Game.Get<Text>("WavesInfo").text);
        Assert.Contains(Game.Enemies(), enemy => enemy is TankController);

        GameProcessManager.Lifes = 1;
        Game.Run(20);
        Assert.Equal(GameStates.GAMEOVER, GameProcessManager.State);
        Assert.True(Game.Find("LosePanel").activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void Job13ASimpleTileTapOpensTheBuildCloudAndPlacesATower()
    {
        Game.Level(true);
        Game.Tap("Simple1");
        Game.Run(0.4f);
        Assert.True(Game.Find("SimpleCloud").activeSelf);
        Assert.Equal("50", Game.Get<Text>("MGPrice").text);
        Assert.Equal(string.Empty, Game.Get<Text>("SniperPrice").text);
        Assert.False(Game.Get<Button>("SniperButton").interactable);
        Assert.True(Game.Get<Button>("CannonButton").interactable);
        GameProcessManager.SpendMoney(100);
        Assert.False(Game.Get<Button>("CannonButton").interactable);
        Assert.True(Game.Get<Button>("MGButton").interactable);

        Game.Tap("MGButton");
        Game.Run(0.4f);
        Assert.False(Game.Find("SimpleCloud").activeSelf);
        Assert.Equal(0, GameProcessManager.Money);
        var tile = Game.Get<TileController>("Simple1");
        Assert.True(tile.TowerPlaced);
        Assert.False(tile.GetComponent<BoxCollider2D>().enabled);
        var tower = Game.Spawned("Towers").Single();
        Assert.Equal("MGTower(Clone)", tower.name);
        Assert.Equal(tile.transform.position.x, tower.position.x);
    }

    [Fact]
    public void Job14GunTowersShootTheEnemyNearestTheBaseAndKillsPay()
    {
        Game.Level(true);
        var mg = Game.Build<GunsTowerController>("Simple1", "MGButton");
        Game.Build<GunsTowerController>("Simple3", "CannonButton");
        Assert.Equal(30, GameProcessManager.Money);
        Game.Run(5);
        Assert.NotNull(mg.CurrentEnemy);
        Assert.True(Game.Spawned("Bullets").Count + Game.Get<ParticleSystem>("bullet_explosion").Emitted > 0);
        Game.Run(4);
        Assert.True(GameProcessManager.Money > 30);
        Assert.Contains(Player.Objects, go => go.name == "Explosion(Clone)");
        var tag = Player.Objects.First(go => go.name == "MoneyTag(Clone)");
        Assert.Equal("+$5", tag.GetComponent<TextMesh>().text);
        Assert.True(Game.Get<AudioSource>("AudioManager").Played.Count > 0);

        Game.Level(true, "MainFirerate1");
        Game.Build<GunsTowerController>("Simple1", "SniperButton");
        for (var frame = 0; frame < 300 && Game.Spawned("Bullets").Count == 0; frame++)
        {
            Game.Run(0.02f);
        }
        var bullet = Game.Spawned("Bullets").Single().GetComponent<PenetrativeBulletController>();
        ((EnemyBaseController)bullet.Target).Teleport();
        Game.Run(0.5f);
        Assert.Null(bullet.Target);
    }

    [Fact]
    public void Job15FreezeTowerSlowsEnemiesInRangeUntilTheyLeave()
    {
        Game.Level(true, "FreezeLevel1");
        Assert.Equal("60", Game.Get<Text>("FreezePrice").text);
        Game.Build<FreezeTowerController>("Simple1", "FreezeButton");
        Game.Run(3.5f);
        var trooper = Game.Enemies().First();
        Assert.Equal(0.5f, Game.Field<float>(trooper, "SpeedRatio"), 3);
        Game.Run(5);
        Assert.Equal(1, Game.Field<float>(trooper, "SpeedRatio"), 3);
    }

    [Fact]
    public void Job16RoadAbilitiesRechargeThenMineExplodesAndPortalSendsEnemiesBack()
    {
        Game.Level(true);
        Game.Tap("Road2");
        Game.Run(1.5f);
        Assert.False(Game.Get<Button>("MineButton").interactable);
        Assert.InRange(Game.Get<Image>("MineIcon").fillAmount, 0.45f, 0.55f);
        Game.Run(1.6f);
        Assert.True(Game.Get<Button>("MineButton").interactable);
        Game.Tap("MineButton");
        Assert.Equal(0, Game.Get<Image>("MineIcon").fillAmount);
        Game.Run(0.3f);
        Assert.Single(Game.Spawned("Towers"));
        Game.Run(1.5f);
        Assert.Empty(Game.Spawned("Towers"));
        Assert.True(GameProcessManager.Money > 150);

        Game.Run(2);
        Game.Tap("Road8");
        Game.Run(0.4f);
        Game.Tap("TeleportButton");
        Game.Run(1);
        var trooper = Game.Enemies().OrderBy(enemy => enemy.DistanceToBaseReal).First();
        Game.Run(1.2f);
        Assert.True(trooper.transform.position.x < -4);
        Game.Run(4);
        Assert.Empty(Game.Spawned("Towers"));
    }

    [Fact]
    public void Job17ATowerIsUpgradedAndSoldFromItsCloud()
    {
        Game.Level(true);
        var mg = Game.Build<GunsTowerController>("Simple1", "MGButton");
        Game.Tap("MGClicker");
        Game.Run(0.4f);
        Assert.Equal("$60", Game.Get<Text>("UpgradePrice").text);
        Assert.Equal("25", Game.Get<Text>("SellPrice").text);
        Assert.Equal(0.390625f * 2.2f, Game.Find("TurretRange").transform.localScale.x, 4);
        Game.Tap("UpgradeButton");
        Assert.Equal(1, mg.CurrentLevel);
        Assert.Equal(40, GameProcessManager.Money);
        Assert.True(Game.Find("MGLevel2Body").activeSelf);
        Assert.Equal("LOCKED", Game.Get<Text>("UpgradePrice").text);
        Assert.False(Game.Get<Button>("UpgradeButton").interactable);
        Game.Tap("SellButton");
        Game.Run(0.4f);
        Assert.Equal(95, GameProcessManager.Money);
        Assert.False(Game.Get<TileController>("Simple1").TowerPlaced);
        Assert.True(Game.Get<BoxCollider2D>("Simple1").enabled);
        Assert.Empty(Game.Spawned("Towers"));
        Assert.False(Game.Find("UpgradeCloud").activeSelf);

        Game.Build<GunsTowerController>("Simple1", "MGButton");
        Assert.True(Game.Find("MGLevel1Body").activeSelf);
        Assert.False(Game.Find("MGLevel2Body").activeSelf);
    }

    [Fact]
    public void Job18DestructibleTilesAreShotOnRequestAndLockedTilesShowTheirSelector()
    {
        Game.Level(true);
        Game.Get<TileController>("Crate1").HealthBar = null;
        var mg = Game.Build<GunsTowerController>("Simple2", "MGButton");
        Game.Tap("Crate1");
        Assert.True(Game.Find("KillTileSelector").activeSelf);
        Assert.Equal(Game.Get<TileController>("Crate1"), mg.CurrentTileToKill);
        Game.Run(4);
        var crate = Game.Get<TileController>("Crate1");
        Assert.False(crate.IsAlive);
        Assert.Equal(TileType.Simple, crate.Type);
        Assert.Equal(12, crate.gameObject.layer);
        Assert.True(Game.Find("Crate1Slot").activeSelf);
        Assert.True(GameProcessManager.Money >= 110);
        Assert.False(Game.Find("KillTileSelector").activeSelf);

        Game.Tap("LockedRock1");
        Game.Tap("LockedRock1");
        Assert.Null(mg.CurrentTileToKill);
        Assert.False(Game.Find("KillTileSelector").activeSelf);
        Game.Tap("LockedRock1");
        Game.Tap("MGClicker");
        Game.Run(0.4f);
        Game.Tap("SellButton");
        Game.Run(0.4f);
        Game.Tap("LockedRock1");
        Assert.Null(Game.Build<GunsTowerController>("Simple2", "MGButton").CurrentTileToKill);

        Game.Tap("Locked1");
        Assert.True(Game.Find("LockedSelector").activeSelf);
        Assert.Equal(3.2f, Game.Find("LockedSelector").transform.position.x);
        Game.Run(0.4f);
        Assert.False(Game.Find("LockedSelector").activeSelf);
    }

    [Fact]
    public void Job19GameControlsPauseSpeedUpShowTheMenuRestartAndExit()
    {
        Game.Level(true);
        Game.Tap("PauseButton");
        Assert.Equal(GameStates.PAUSED, GameProcessManager.State);
        Assert.Equal(0, Time.timeScale);
        Game.Tap("SpeedButton");
        Assert.Equal(0, Time.timeScale);
        Game.Tap("PauseButton");
        Assert.Equal(2, Time.timeScale);
        Game.Tap("MenuButton");
        Assert.True(Game.Find("GameMenu").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Game.Tap("ResumeButton");
        Game.Run(0.4f);
        Assert.False(Game.Find("GameMenu").activeSelf);
        Assert.Equal(2, Time.timeScale);
        Game.Tap("PauseButton");
        Game.Tap("MenuButton");
        Game.Tap("ResumeButton");
        Assert.Equal(0, Time.timeScale);
        Game.Tap("PauseButton");
        Assert.Equal(2, Time.timeScale);

        GameProcessManager.SpendMoney(100);
        var oldMoneyText = Game.Get<Text>("Money");
        Game.Tap("MenuButton");
        Game.Tap("RestartButton");
        Game.Run(0.56f);
        Assert.Equal("Level_01", Player.Scene);
        Assert.NotSame(oldMoneyText, Game.Get<Text>("Money"));
        Assert.Equal(150, GameProcessManager.Money);
        Assert.Equal(1, Time.timeScale);
        Game.Tap("Simple1");
        Game.Run(0.4f);
        Game.Tap("MGButton");
        Game.Run(0.02f);
        Assert.Equal("100", Game.Get<Text>("Money").text);

        Game.Tap("MenuButton");
        Game.Tap("ExitGameButton");
        Game.Run(0.56f);
        Assert.Equal("Menu", Player.Scene);
        Assert.True(Game.Find("MapScreen").activeSelf);
    }

    [Fact]
    public void Job20AWinSavesTheLevelWithStarsAndFundsAndShowsTheRewards()
    {
        Game.Level(false);
        Game.Tap("TutorialNext");
        Game.Tap("TutorialFinish");
        Game.Run(45);
        Assert.Equal(1, GameProcessManager.Lifes);
        Assert.Equal(LevelStates.Completed, ProgressManager.GetLevelState("Level_01"));
        Assert.Equal(1, ProgressManager.GetLevelScore("Level_01"));
        Assert.Equal(100, ProgressManager.GetFunds());
        Assert.True(Game.Find("WinPanel").activeSelf);
        Assert.Equal("+$100", Game.Get<Text>("TotalReward").text);
        Assert.Equal(1, Game.Get<Animator>("WinPanel").GetInteger("Stars"));
    }

    [Fact]
    public void Job21TutorialPausesPagesAndResumesWhenFinished()
    {
        Game.Level(false);
        Assert.True(Game.Find("Tutorial").activeSelf);
        Assert.Equal(GameStates.PAUSED, GameProcessManager.State);
        Assert.False(Game.Find("TutorialPrev").activeSelf);
        Assert.False(Game.Find("TutorialFinish").activeSelf);
        Game.Tap("Simple1");
        Game.Run(0.4f);
        Assert.False(Game.Find("SimpleCloud").activeSelf);
        Game.Tap("TutorialNext");
        Assert.True(Game.Find("TutorialPrev").activeSelf);
        Assert.True(Game.Find("TutorialFinish").activeSelf);
        Assert.False(Game.Find("TutorialNext").activeSelf);
        Game.Tap("TutorialPrev");
        Assert.True(Game.Find("TutorialNext").activeSelf);
        Game.Tap("TutorialNext");
        Game.Tap("TutorialFinish");
        Game.Run(0.4f);
        Assert.False(Game.Find("Tutorial").activeSelf);
        Assert.Equal(GameStates.PLAY, GameProcessManager.State);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Job22CameraScrollsWithinTheAnchorsAndZoomsWithTwoTouches()
    {
        Game.Level(false);
        var camera = Game.Find("Main Camera");
        Input.Axes["vert"] = 1;
        Game.Run(1);
        Assert.Equal(0, camera.transform.position.y);
        Game.Tap("TutorialNext");
        Game.Tap("TutorialFinish");
        Game.Run(2);
        Assert.Equal(2.8f, camera.transform.position.y, 3);
        Assert.Equal(6f, camera.GetComponent<CameraController>().MaximumSize, 3);

        Input.Touches = new[]
        {
            new Touch { position = new Vector2(100, 100), deltaPosition = new Vector2(-1, 0) },
            new Touch { position = new Vector2(200, 100), deltaPosition = new Vector2(1, 0) }
        };
        Game.Run(0.02f);
        Assert.Equal(3.2f, camera.GetComponent<Camera>().orthographicSize, 3);
        Input.Touches[0].deltaPosition = new Vector2(10, 0);
        Input.Touches[1].deltaPosition = new Vector2(-10, 0);
        Game.Run(0.1f);
        Assert.Equal(6f, camera.GetComponent<Camera>().orthographicSize, 3);
        var zoomedOut = camera.transform.position;
        Game.Run(0.02f);
        Assert.Equal(zoomedOut, camera.transform.position);
    }
}
