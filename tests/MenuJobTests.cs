/*
 * Plays the Menu scene through the Game and Player helpers, one test per menu job. Each test
 * starts from Game.Menu(), then taps named objects, sets toggles and sliders, and advances time
 * with Game.Run before checking scene objects, saved progress and static game state. Static flags
 * such as GameStartController.IsInitialized, LevelManager.LoadMap and Scenes.DebugInitializer, and
 * Screen.height, carry state between loads. Tests that change Screen.height or
 * Scenes.DebugInitializer put them back in a finally block.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Valvalin;
using Xunit;

/// <summary>
/// One test for each job of the Menu scene (shared/JOBS.md 1 to 10), played through the example's
/// scene.
/// </summary>
public class MenuJobTests
{
    [Fact]
    public void Job01StartUpSettingsApplyOncePerRunWithQualityByScreenHeight()
    {
        Game.Menu();
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(200, Screen.sleepTimeout);
        // The quality level is compared with the index of its name in QualitySettings.names, so
        // the test holds however the levels are ordered.
        Assert.Equal(System.Array.IndexOf(QualitySettings.names, "Normal"), QualitySettings.GetQualityLevel());
        // At 1080 the menu picked Normal. Raising the height to 1440 and reloading still leaves
        // Normal, which shows the start-up settings are not applied a second time in the same run.
        Screen.height = 1440;
        try
        {
            Player.Load("Menu");
            // A 0.02 s step after each load lets the loaded scene run once before anything is
            // checked.
            Game.Run(0.02f);
            Assert.Equal(System.Array.IndexOf(QualitySettings.names, "Normal"), QualitySettings.GetQualityLevel());
            // Clearing the flag lets the next load apply start-up settings again, and at 1440
            // pixels it now picks High.
            GameStartController.IsInitialized = false;
            Player.Load("Menu");
            Game.Run(0.02f);
            Assert.Equal(System.Array.IndexOf(QualitySettings.names, "High"), QualitySettings.GetQualityLevel());
        }
        finally
        {
            // Put back even when an assert fails, because Screen.height is shared with every test
            // that runs later.
            Screen.height = 1080;
        }
    }

    [Fact]
    public void Job02MenuNavigatesBetweenScreensAndShowsTheMapAtOnceAfterALevel()
    {
        Game.Menu();
        Assert.True(Game.Find("MainScreen").activeSelf);
        Assert.False(Game.Find("MapScreen").activeSelf);
        Game.Tap("PlayButton");
        Assert.True(Game.Find("MapScreen").activeSelf);
        // The Canvas animator has to receive the ShowMap trigger as well as the screen being
        // switched on.
        Assert.Contains("ShowMap", Game.Get<Animator>("Canvas").Triggers);
        Game.Tap("MapBackButton");
        Game.Tap("UpgradesButton");
        // Half a second lets the screen change finish, and the black mask is expected to be hidden
        // by then.
        Game.Run(0.5f);
        Assert.False(Game.Find("BlackMask").activeSelf);
        Assert.True(Game.Find("GunsPanel").activeSelf);
        Assert.False(Game.Find("FreezePanel").activeSelf);

        Game.Get<Toggle>("FreezeTab").isOn = true;
        Game.Run(1);
        Assert.True(Game.Find("FreezePanel").activeSelf);
        Assert.False(Game.Find("GunsPanel").activeSelf);
        // After a second the tab arrow should line up with the chosen tab's y position to two
        // decimal places.
        Assert.Equal(Game.Find("FreezeTab").transform.position.y, Game.Find("TabArrow").transform.position.y, 2);

        // With LoadMap set before the reload, the menu opens straight on the map and skips the
        // main screen.
        LevelManager.LoadMap = true;
        Player.Load("Menu");
        Game.Run(0.02f);
        Assert.True(Game.Find("MapScreen").activeSelf);
        Assert.False(Game.Find("MainScreen").activeSelf);
        Assert.Contains("ShowMap", Game.Get<Animator>("Canvas").Triggers);
    }

    [Fact]
    public void Job03MapOpensLevelsFromSavedProgressAndPagesScroll()
    {
        Game.Menu();
        // A fresh save opens only the first level. Level_02 stays closed and cannot be pressed,
        // and Level_01 shows no stars.
        Assert.Equal(LevelStates.Opened, ProgressManager.GetLevelState("Level_01"));
        Assert.Equal(LevelStates.Closed, ProgressManager.GetLevelState("Level_02"));
        Assert.False(Game.Get<Button>("Level_02Button").interactable);
        Assert.Contains("Opening", Game.Get<Animator>("Level_01Button").Triggers);
        Assert.False(Game.Find("Level_01Star1").activeSelf);

        ProgressManager.SetLevelScore("Level_01", 2);
        Game.Menu("Level_01");
        // The score is stored again after Game.Menu("Level_01"), so the reload below finds a score
        // of 2 for Level_01.
        ProgressManager.SetLevelScore("Level_01", 2);
        Player.Load("Menu");
        Game.Run(0.02f);
        Assert.Equal(LevelStates.Opened, ProgressManager.GetLevelState("Level_02"));
        Assert.True(Game.Get<Button>("Level_02Button").interactable);
        Assert.Contains("Completed", Game.Get<Animator>("Level_01Button").Triggers);
        var stars = Game.Find("Level_01Button").GetComponent<UILevelButtonController>();
        // A score of 2 lights exactly two stars, and the first star takes TwoStarsColor.
        Assert.Equal(2, stars.Stars.Count(star => star.gameObject.activeSelf));
        Assert.Equal(stars.TwoStarsColor, stars.Stars[0].color);

        Game.Tap("PlayButton");
        Game.Tap("MapRightButton");
        Game.Run(2);
        Assert.True(Game.Get<Toggle>("MapPageToggle2").isOn);
        Assert.False(Game.Get<Toggle>("MapPageToggle1").isOn);
        Assert.Equal(Color.white, Game.Get<Image>("MapPageToggle2").color);
        // After two seconds the scroll has moved to page 2, which sits near the right end of the
        // map (above 0.9).
        Assert.True(Game.Get<ScrollRect>("MapScroll").horizontalNormalizedPosition > 0.9f);
        // Each map page is scaled from a 1536 width by 1920/1080. That is 24576/9 = 2730.67,
        // truncated by the cast to 2730.
        Assert.Equal((int)(1920f / 1080 * 1536), Game.Get<LayoutElement>("MapPage2").preferredWidth);
    }

    [Fact]
    public void Job04ALevelIsChosenOnTheMapAndLaunchedThroughTheLoadingScene()
    {
        Game.Menu();
        Game.Tap("PlayButton");
        Game.Tap("Level_01Button");
        Assert.Equal("First contact", Game.Get<Text>("LevelTitle").text);
        Assert.Equal("Two waves come down the road.", Game.Get<Text>("LevelDescription").text);
        // Only the first two machine gun levels are switched on, which matches MgMaxLevel 2 below.
        Assert.Equal(new[] { true, true, false }, new[] { "MgLevels1", "MgLevels2", "MgLevels3" }.Select(name => Game.Get<Toggle>(name).isOn));
        Game.Tap("PlayLevelButton");
        // Pressing play fills the GameProcessManager statics right away, before the scene changes.
        Assert.Contains("MainEnergy2", GameProcessManager.AllowedUpgrades);
        Assert.DoesNotContain("MainEnergy3", GameProcessManager.AllowedUpgrades);
        Assert.Equal(2, GameProcessManager.MgMaxLevel);
        Game.Run(0.02f);
        Assert.Equal("LoadingScene", Player.Scene);
        var tip = Game.Get<Text>("TipText");
        var tips = Game.Get<LoadingSceneController>("Loading").Tips;
        // After 0.42 s in total a tip from the controller's Tips list is shown and the loading
        // scene is still up.
        Game.Run(0.4f);
        Assert.Contains(tip.text, tips);
        Assert.Equal("LoadingScene", Player.Scene);
        Game.Run(0.1f);
        // By 0.52 s Level_01 has replaced it, so the loading scene's delay falls between those two
        // times.
        Assert.Equal("Level_01", Player.Scene);

        Game.Menu();
        Game.Tap("QuickPlayButton");
        // Quick play on a fresh save goes to Level_01 and passes through the same loading wait
        // within 0.54 s.
        Game.Run(0.54f);
        Assert.Equal("Level_01", Player.Scene);
    }

    [Fact]
    public void Job05BuyingAnUpgradeSavesItSpendsFundsAndOpensItsChildren()
    {
        Game.Menu();
        // A fresh save already reports MainEnergy1 as Sold, so its price reads SOLD and no buy
        // button shows.
        Assert.Equal(UpgradeStates.Sold, ProgressManager.GetUpgrade("MainEnergy1"));
        ProgressManager.SetFunds(100);
        Game.Tap("UpgradesButton");
        Game.Run(0.1f);
        Assert.False(Game.Find("BuyButton").activeSelf);
        Assert.Equal("$100", Game.Get<Text>("Funds").text);
        Assert.Equal("SOLD", Game.Get<Text>("MainEnergy1Price").text);
        var line = Game.Find("GunsLines").transform.GetChild(0).GetComponent<RectTransform>();
        // The first link line in the guns tree is drawn 100 units long.
        Assert.Equal(100, line.sizeDelta.x, 2);

        Game.Get<Toggle>("FreezeTab").isOn = true;
        Game.Run(0.1f);
        Assert.False(Game.Get<Button>("FreezeLevel1Power1").interactable);
        Game.Tap("FreezeLevel1");
        // FreezeLevel1 costs 80. Buying it takes the funds from 100 to 20 and unlocks its child,
        // FreezeLevel1Power1.
        Assert.Equal("PRICE: $80", Game.Get<Text>("UpgradePrice").text);
        Assert.True(Game.Get<Button>("BuyButton").interactable);
        Game.Tap("BuyButton");
        Assert.Equal(UpgradeStates.Sold, ProgressManager.GetUpgrade("FreezeLevel1"));
        Assert.Equal(20, ProgressManager.GetFunds());
        Assert.Equal("$20", Game.Get<Text>("Funds").text);
        Assert.True(Game.Get<Button>("FreezeLevel1Power1").interactable);
        Game.Tap("FreezeLevel1Power1");
        // With only $20 left, the child cannot be bought yet.
        Assert.False(Game.Get<Button>("BuyButton").interactable);

        Game.Menu();
        // The child is already sold before its parent is bought. After the purchase it must still
        // read SOLD and must not be reopened as available.
        ProgressManager.SetUpgrade("FreezeLevel1Power1", UpgradeStates.Sold);
        ProgressManager.SetFunds(100);
        Player.Load("Menu");
        Game.Run(0.02f);
        Game.Tap("UpgradesButton");
        Game.Run(0.1f);
        Game.Get<Toggle>("FreezeTab").isOn = true;
        Game.Run(0.1f);
        Game.Tap("FreezeLevel1");
        Game.Tap("BuyButton");
        Assert.Equal("SOLD", Game.Get<Text>("FreezeLevel1Power1Price").text);
    }

    [Fact]
    public void Job06TurretInfoAndUpgradeInfoReleaseEachOther()
    {
        Game.Menu();
        Game.Tap("UpgradesButton");
        Game.Run(0.1f);
        Game.Tap("CannonInfo");
        Assert.Equal("Cannon", Game.Get<Text>("TurretTitle").text);
        Assert.False(Game.Find("UpgradeInfo").activeSelf);
        // Selecting an upgrade hides the turret panel, and selecting a turret hides the upgrade
        // panel.
        Game.Tap("MainEnergy3");
        Assert.True(Game.Find("UpgradeInfo").activeSelf);
        Assert.False(Game.Find("TurretInfo").activeSelf);
    }

    [Fact]
    public void Job07SoundSettingsAreSavedAndHeard()
    {
        // Only MusicVolume is preset. EffectsVolume is read with a default of 0, so reading 0.7
        // proves the menu stored that value itself.
        PlayerPrefs.SetFloat("MusicVolume", 0.3f);
        Game.Menu();
        Assert.Equal(0.7f, PlayerPrefs.GetFloat("EffectsVolume", 0));
        Game.Tap("SettingsButton");
        Game.Run(0.1f);
        Assert.Equal(0.7f, Game.Get<AudioSource>("AudioManager").volume);
        Assert.Equal(0.7f, Game.Get<Slider>("EffectsSlider").value);

        Game.Get<Slider>("MusicSlider").value = 0.2f;
        Game.Get<Slider>("EffectsSlider").value = 0.5f;
        Game.Run(2);
        Assert.Equal(0.2f, Game.Get<AudioSource>("Music").volume);
        Assert.Equal(0.5f, Game.Get<AudioSource>("Sounds").volume);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("EffectsVolume", 0));
        Assert.Equal(0.5f, AudioListener.volume);
        // The effects gear turns 359 degrees times the slider value: 0.5 gives 179.5, checked to
        // whole degrees.
        Assert.Equal(359 * 0.5f, Game.Find("EffectsGear").transform.eulerAngles.z, 0);

        var clicks = Game.Get<AudioSource>("Sounds").Played;
        var before = clicks.Count;
        Game.Tap("SettingsBackButton");
        Game.Tap("UpgradesButton");
        // Going back from Settings and opening Upgrades together add exactly one played clip on
        // the Sounds source.
        Assert.Equal(before + 1, clicks.Count);
        Game.Run(0.3f);
        Game.Tap("UpgradesBackButton");
        // Going back from Upgrades adds one more clip.
        Assert.Equal(before + 2, clicks.Count);
    }

    [Fact]
    public void Job08ExitQuitsWithoutAnAd()
    {
        Game.Menu();
        Game.Tap("ExitButton");
        // The quit flag is set as soon as the button is tapped, with no wait and no extra step.
        Assert.True(Player.Quitted);
    }

    [Fact]
    public void Job09DecorationsScrollLoopAndTurn()
    {
        Game.Menu();
        var credits = Game.Get<ScrollRect>("CreditsScroll");
        // The credits scroll is disabled, so it cannot be dragged and only moves by itself.
        Assert.False(credits.enabled);
        Game.Run(1);
        // After one second the credits have moved from the top (1) to 0.8, and the menu gear has
        // turned between 30 and 31 degrees.
        Assert.Equal(0.8f, credits.verticalNormalizedPosition, 2);
        Assert.InRange(Game.Find("MenuGear").transform.eulerAngles.z, 30, 31);
        Game.Run(4);
        // At five seconds the position is above 0.8 again, which can only happen if the scroll has
        // looped back toward the top.
        Assert.True(credits.verticalNormalizedPosition > 0.8f);
        Game.Get<ScrollRect>("TreeScroll").verticalNormalizedPosition = 0.2f;
        Game.Tap("UpgradesButton");
        // Opening Upgrades puts the tree scroll back at the top, whatever position it was left in.
        Assert.Equal(1, Game.Get<ScrollRect>("TreeScroll").verticalNormalizedPosition);
    }

    [Fact]
    public void Job10DebugInitializerDeletesProgressAfterResettingFundsAndCompletesLevelOne()
    {
        ProgressManager.SetUpgrade("MainDamage1", UpgradeStates.Sold);
        // The flag is static, so the finally block clears it and later loads run without the debug
        // initializer.
        Scenes.DebugInitializer = true;
        try
        {
            Player.Load("Menu");
            Game.Run(0.02f);
        }
        finally
        {
            Scenes.DebugInitializer = false;
        }
        Assert.Equal(0, ProgressManager.GetFunds());
        // The upgrade sold before the load is Locked afterward and the funds are 0. Level_01 is
        // completed and Level_02 is opened.
        Assert.Equal(UpgradeStates.Locked, ProgressManager.GetUpgrade("MainDamage1"));
        Assert.Equal(LevelStates.Completed, ProgressManager.GetLevelState("Level_01"));
        Assert.Equal(LevelStates.Opened, ProgressManager.GetLevelState("Level_02"));
    }
}
