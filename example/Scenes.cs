/*
 * Builds each scene that Player can load by creating its objects, components, field values and
 * listeners directly in code. Register must run first: it maps scene names to the builder methods
 * and sets the 2D collision matrix from the layer constants. BuildMenu and BuildLevel create the
 * shared objects first and pass them to helper builders, which add children and return the
 * controllers that later helpers take as arguments. Small factories such as Obj, Ui, Label, Btn,
 * MenuBtn, Anim and Tgl give every object its parent, layer and active state. DebugInitializer is
 * read only when the Menu is built, so it must be set before "Menu" loads, as Program does.
 */
using PathologicalGames;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Valvalin;

/// <summary>
/// Builds the game's scenes in code, holding what the scene files would hold: the objects that the
/// scripts look up, the inspector's field values, the listeners of buttons, toggles and sliders,
/// the animation events of the clips, inactive prefabs and the pools.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Physics layers that Meet pairs up and that the tower, enemy, tile and selector builders
    /// assign. After Register, any layer not named in Meet, including the default layer 0 that Obj
    /// uses, collides with no layer at all.
    /// </summary>
    public const int BulletToEnemyLayer = 8;
    public const int BulletToTileLayer = 9;
    public const int EnemyLayer = 10;
    public const int TileLayer = 11;
    public const int RangeLayer = 13;
    public const int ExplosionLayer = 14;
    public const int PenetratingLayer = 15;
    public const int GroundLayer = 16;

    /// <summary>
    /// Ticks the Menu's debug initializer: reset funds, delete all progress, complete Level_01.
    /// </summary>
    public static bool DebugInitializer;

    /// <summary>
    /// Level_01 and Level_02 share BuildLevel, which tells them apart only through Player.Scene
    /// when it sets the starting lives.
    /// </summary>
    public static void Register()
    {
        Player.Register("Menu", BuildMenu);
        Player.Register("LoadingScene", BuildLoading);
        Player.Register("Level_01", BuildLevel);
        Player.Register("Level_02", BuildLevel);
        // Visits all 32 by 32 ordered pairs, including a layer with itself, so each unordered pair
        // is written twice with the same value. Testing Meet in both directions keeps the matrix
        // symmetric. For example, a=8 and b=10 gives Meet(8,10) true, so the pair collides; a=10
        // and b=10 is false both ways, so enemies pass through each other.
        for (var a = 0; a < 32; a++)
        {
            for (var b = 0; b < 32; b++)
            {
                Physics2D.IgnoreLayerCollision(a, b, !Meet(a, b) && !Meet(b, a));
            }
        }
    }

    /// <summary>
    /// True when layer a is set up to hit layer b. The enemy-bullet, range and explosion layers hit
    /// enemies, the tile-bullet layer hits tiles, and the penetrating layer is the only one that
    /// hits both. Every other pair, GroundLayer included, gets no contacts.
    /// </summary>
    private static bool Meet(int a, int b)
    {
        // && binds tighter than ||, so this is two separate cases: b is the enemy layer, or b is
        // the tile layer.
        return b == EnemyLayer && (a == BulletToEnemyLayer || a == RangeLayer || a == ExplosionLayer || a == PenetratingLayer)
            || b == TileLayer && (a == BulletToTileLayer || a == PenetratingLayer);
    }

    /// <summary>
    /// A null parent puts the object at the scene root. The position is set after parenting, so x
    /// and y are world coordinates and not offsets from the parent. HealthBar relies on this by
    /// adding its offset to the parent's world position.
    /// </summary>
    private static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, int layer = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, 0);
        go.layer = layer;
        return go;
    }

    /// <summary>
    /// Adds the RectTransform at creation. Passing active false builds a panel hidden, to be shown
    /// later by a button or a controller.
    /// </summary>
    private static GameObject Ui(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    private static Text Label(string name, Transform parent, string text = "")
    {
        var label = Ui(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Listeners are added in argument order, so when a caller passes several actions they are
    /// registered in the order given.
    /// </summary>
    private static Button Btn(string name, Transform parent, params UnityAction[] actions)
    {
        var go = Ui(name, parent);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        foreach (var action in actions)
        {
            button.onClick.AddListener(action);
        }
        return button;
    }

    /// <summary>
    /// A menu button with the click sound first.
    /// </summary>
    private static Button MenuBtn(string name, Transform parent, params UnityAction[] actions)
    {
        // Btn gets no actions here, so the click-sound listener is registered before the caller's
        // actions.
        var button = Btn(name, parent);
        button.onClick.AddListener(button.gameObject.AddComponent<ButtonSoundController>().PlayEffect);
        foreach (var action in actions)
        {
            button.onClick.AddListener(action);
        }
        return button;
    }

    /// <summary>
    /// An Animator whose clips end in the given events, written "Trigger>Method".
    /// </summary>
    private static Animator Anim(GameObject go, params string[] events)
    {
        var animator = go.AddComponent<Animator>();
        foreach (var clipEvent in events)
        {
            // Each event string needs a '>'. Without one, parts has a single element and parts[1]
            // throws. For example, "Hide>Deactivate" gives the trigger Hide and the method
            // Deactivate.
            var parts = clipEvent.Split('>');
            animator.AddEvent(parts[0], parts[1], 0.3f);
        }
        return animator;
    }

    /// <summary>
    /// isOn is set before any caller attaches onValueChanged listeners, so those listeners are not
    /// called for the starting value.
    /// </summary>
    private static Toggle Tgl(string name, Transform parent, bool on = false)
    {
        var go = Ui(name, parent);
        go.AddComponent<Image>();
        var toggle = go.AddComponent<Toggle>();
        toggle.isOn = on;
        return toggle;
    }

    /// <summary>
    /// Both flags go to UIScreenOnStartDisabler. BuildMenu passes (true, false) for MainScreen,
    /// (true, true) for MapScreen and (false, false) for the other panels.
    /// </summary>
    private static GameObject ScreenPanel(string name, Transform parent, bool checkMap, bool enableOnMap)
    {
        var go = Ui(name, parent);
        var disabler = go.AddComponent<UIScreenOnStartDisabler>();
        disabler.CheckMapCondition = checkMap;
        disabler.EnableOnMapChecked = enableOnMap;
        return go;
    }

    /// <summary>
    /// The returned listener captures both objects. Each call hides from and then shows to, so one
    /// button swaps the two panels every time it fires.
    /// </summary>
    private static UnityAction Switch(GameObject from, GameObject to)
    {
        return () =>
        {
            from.SetActive(false);
            to.SetActive(true);
        };
    }

    /// <summary>
    /// Order matters here. The back mask is built before the level panel, which takes it as an
    /// argument, and the panel is built before BuildMap, which hands it to the map. The black mask
    /// is created last, so it ends up as the last child of the canvas.
    /// </summary>
    private static void BuildMenu()
    {
        var start = Obj("GameStart", null);
        start.AddComponent<GameStartController>();
        start.AddComponent<FPSController>();
        var initializer = Obj("TestInitializer", null).AddComponent<UITestInitializer>();
        // The chained assignment sets all three debug flags to the same value. Program sets that
        // value from --debug-initializer before it loads Menu.
        initializer.resetFunds = initializer.delete = initializer.complete1stLevel = DebugInitializer;
        initializer.InitFunds = 500;
        var sounds = Obj("Sounds", null);
        sounds.AddComponent<AudioSource>();
        sounds.AddComponent<SoundsController>().ButtonsClickSound = new AudioClip();
        var music = Obj("Music", null);
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicController>();
        var audio = Obj("AudioManager", null);
        // The AudioSource is added to the manager's own object and assigned as its global source.
        // BuildLevel repeats this for its own AudioManager.
        audio.AddComponent<AudioManager>().globalAudioSource = audio.AddComponent<AudioSource>();

        var canvas = Ui("Canvas", null);
        canvas.AddComponent<Canvas>();
        // With no event strings, Anim only adds a bare Animator to the canvas.
        Anim(canvas);
        var menu = canvas.AddComponent<UIMenuController>();
        var main = ScreenPanel("MainScreen", canvas.transform, true, false);
        var map = ScreenPanel("MapScreen", canvas.transform, true, true);
        var upgrades = ScreenPanel("UpgradesScreen", canvas.transform, false, false);
        var settings = ScreenPanel("SettingsScreen", canvas.transform, false, false);

        var backMask = ScreenPanel("BackMask", canvas.transform, false, false);
        // The back mask's Hide clip ends with a Deactivate event. The level panel, clouds and game
        // panels use the same Hide>Deactivate pattern.
        Anim(backMask, "Hide>Deactivate");
        var mask = backMask.AddComponent<UIBackMaskController>();
        var panel = BuildLevelPanel(canvas.transform, mask);

        // Each builder below gets the panels it switches between. Only BuildMap also needs the
        // level panel.
        BuildMainScreen(menu, main, map, upgrades, settings);
        BuildMap(menu, main, map, panel);
        BuildUpgradeTree(main, upgrades);
        BuildSettings(main, settings);

        var blackMask = Ui("BlackMask", canvas.transform);
        Anim(blackMask, "Hide>Disable");
        blackMask.AddComponent<UIBlackMaskController>();
    }

    private static void BuildMainScreen(UIMenuController menu, GameObject main, GameObject map, GameObject upgrades, GameObject settings)
    {
        // Built at the scene root, not under the canvas. The LevelInfoController that the starter
        // refers to sits on the same object.
        var starter = Obj("LevelStarter", null);
        var levelStarter = starter.AddComponent<LevelStarterController>();
        levelStarter.LevelName = "Level_01";
        levelStarter.LevelInfoWidet = starter.AddComponent<LevelInfoController>();
        levelStarter.Levels.Add(new LevelItem { LevelName = "Level_01", LevelTitle = "First contact", LevelDerscription = "Hold the crossing.", Pic = new Sprite() });

        // Runs in this order: click sound, menu animation "ShowMap", then hiding MainScreen and
        // showing MapScreen. MapBackButton in BuildMap mirrors this with "ShowMain".
        MenuBtn("PlayButton", main.transform, () => menu.PlayAnimation("ShowMap"), Switch(main, map));
        MenuBtn("UpgradesButton", main.transform, Switch(main, upgrades));
        MenuBtn("SettingsButton", main.transform, Switch(main, settings));
        // Quick play skips the map and goes straight to the starter's LaunchLevel, whose LevelName
        // is set to Level_01 above.
        MenuBtn("QuickPlayButton", main.transform, levelStarter.LaunchLevel);
        var exit = MenuBtn("ExitButton", main.transform);
        // The exit controller is added to the button's own object, so its listener can only be
        // added after MenuBtn returns the button.
        exit.onClick.AddListener(exit.gameObject.AddComponent<UIExitButtonController>().ExitGame);
        Ui("MenuGear", main.transform).AddComponent<UIRotationTween>().Speed = 30;
        var credits = Ui("CreditsScroll", main.transform);
        var autoScroll = credits.AddComponent<UIAutoScroll>();
        // The auto-scroll drives a ScrollRect on the same credits object.
        autoScroll.Scroll = credits.AddComponent<ScrollRect>();
        autoScroll.Speed = 0.2f;
    }

    private static UILevelDescriptionController BuildLevelPanel(Transform canvas, UIBackMaskController mask)
    {
        var go = Ui("LevelDecriptionPanel", canvas);
        Anim(go, "Hide>Deactivate");
        var panel = go.AddComponent<UILevelDescriptionController>();
        // This disabler keeps its default flags, unlike the ones that ScreenPanel configures.
        go.AddComponent<UIScreenOnStartDisabler>();
        panel.BackMask = mask;
        panel.LevelTitle = Label("LevelTitle", go.transform);
        panel.Description = Label("LevelDescription", go.transform);
        panel.LevelImage = Ui("LevelPicture", go.transform).AddComponent<Image>();
        // Each tower line holds three toggles, named from the line, for example MgLevels1 to
        // MgLevels3.
        panel.MgLevelsLine = TowerLevels("MgLevels", go.transform);
        panel.CannonLevelsLine = TowerLevels("CannonLevels", go.transform);
        panel.SniperLevelsLine = TowerLevels("SniperLevels", go.transform);
        panel.FreezeLevelsLine = TowerLevels("FreezeLevels", go.transform);
        // These upgrade names are the same ones that BuildTowers gives each tower's levels, in
        // order. For example, the cannon's MainEnergy4 and MainEnergy5 become upgrade numbers 1
        // and 2.
        panel.MgTowerUpgradeContainer = Upgrades("MainEnergy1", "MainEnergy2", "MainEnergy3");
        panel.CannonTowerUpgradeContainer = Upgrades("MainEnergy4", "MainEnergy5");
        panel.SniperTowerUpgradeContainer = Upgrades("MainFirerate1", "MainFirerate2");
        panel.FreezeTowerUpgradeContainer = Upgrades("FreezeLevel1", "FreezeLevel2");
        Btn("PlayLevelButton", go.transform, panel.LaunchLevel);
        Btn("CloseLevelButton", go.transform, panel.Hide);
        return panel;
    }

    private static UIMapTowerLevelsController TowerLevels(string name, Transform parent)
    {
        var go = Ui(name, parent);
        var line = go.AddComponent<UIMapTowerLevelsController>();
        // Exactly three toggles per line, all off, parented under the line object.
        line.Toggles = new[] { Tgl(name + "1", go.transform), Tgl(name + "2", go.transform), Tgl(name + "3", go.transform) };
        return line;
    }

    private static TowerUpgradeContainer[] Upgrades(params string[] names)
    {
        // UpgradeNumber is one-based and follows argument order: Upgrades("A", "B") gives {1, A}
        // and {2, B}. No names gives an empty array.
        var containers = new TowerUpgradeContainer[names.Length];
        for (var i = 0; i < names.Length; i++)
        {
            containers[i] = new TowerUpgradeContainer { UpgradeNumber = i + 1, UpgradeName = names[i] };
        }
        return containers;
    }

    private static void BuildMap(UIMenuController menu, GameObject main, GameObject map, UILevelDescriptionController panel)
    {
        var scroll = Ui("MapScroll", map.transform);
        scroll.AddComponent<ScrollRect>();
        var pages = scroll.AddComponent<UILevelScrollController>();
        var page1 = Ui("MapPage1", scroll.transform);
        page1.AddComponent<LayoutElement>();
        var page2 = Ui("MapPage2", scroll.transform);
        page2.AddComponent<LayoutElement>();
        // Panel order matches page order, so index 0 is MapPage1 and index 1 is MapPage2.
        pages.Panels = new[] { page1.AddComponent<UILevelsPanelController>(), page2.AddComponent<UILevelsPanelController>() };
        // Level_01 has no parent level. Its controller becomes the ParentLevel of the Level_02
        // button.
        var first = LevelButton("Level_01", "First contact", page1.transform, null);
        // Overrides the MgLevel of 2 that LevelButton sets. Level_02 keeps 2 for the cannon,
        // sniper and freeze levels.
        LevelButton("Level_02", "Crossroads", page2.transform, first).MgLevel = 3;
        // Only the first page toggle starts on. Both are placed on the map, beside the scroll view
        // and not inside it.
        pages.Toggles = new[] { PageToggle("MapPageToggle1", map.transform, true), PageToggle("MapPageToggle2", map.transform, false) };
        // The chained assignment puts both page toggles in one ToggleGroup, added to the map
        // object.
        pages.Toggles[0].group = pages.Toggles[1].group = map.AddComponent<ToggleGroup>();
        Btn("MapLeftButton", map.transform, pages.ScrollLeft);
        Btn("MapRightButton", map.transform, pages.ScrollRight);
        MenuBtn("MapBackButton", map.transform, () => menu.PlayAnimation("ShowMain"), Switch(map, main));
    }

    private static Toggle PageToggle(string name, Transform parent, bool on)
    {
        // Tgl sets the starting state before ChangeState is attached below, so the colour
        // controller is not called for that first value.
        var toggle = Tgl(name, parent, on);
        var colour = toggle.gameObject.AddComponent<UIMapToogleController>();
        colour.Toggle = toggle;
        colour.BgImage = toggle.GetComponent<Image>();
        // Grey for the page that is not shown, white for the one that is. The background image is
        // the one that Tgl added to the toggle.
        colour.NormalColor = new Color(0.5f, 0.5f, 0.5f);
        colour.ActiveColor = Color.white;
        toggle.onValueChanged.AddListener(colour.ChangeState);
        return toggle;
    }

    private static UILevelButtonController LevelButton(string level, string title, Transform parent, UILevelButtonController parentLevel)
    {
        // The object name adds "Button" to the level name, for example Level_01Button. Its title
        // and stars are named from the level too.
        var go = Ui(level + "Button", parent);
        // The Opening clip ends with a SetOpened event.
        Anim(go, "Opening>SetOpened");
        var image = go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        var controller = go.AddComponent<UILevelButtonController>();
        controller.LevelName = level;
        controller.LevelTitle = title;
        // Every level button gets this same description and a blank sprite. Only the title differs
        // between levels.
        controller.Description = "Two waves come down the road.";
        controller.LevelImage = new Sprite();
        controller.ParentLevel = parentLevel;
        controller.ImageObject = image;
        controller.TitleObject = Label(level + "Title", go.transform, title);
        // Always three stars, named Star1 to Star3 after the level, each an Image child of the
        // button.
        controller.Stars = new Image[3];
        for (var i = 0; i < 3; i++)
        {
            controller.Stars[i] = Ui(level + "Star" + (i + 1), go.transform).AddComponent<Image>();
        }
        controller.StarsLayout = go.AddComponent<HorizontalLayoutGroup>();
        // Colours for one, two and three stars. The stars share a HorizontalLayoutGroup on the
        // button itself.
        controller.OneStarColor = new Color(0.8f, 0.5f, 0.2f);
        controller.TwoStarsColor = new Color(0.75f, 0.75f, 0.75f);
        controller.ThreeStarsColor = new Color(1, 0.84f, 0);
        controller.MgLevel = 2;
        controller.CannonLevel = 2;
        controller.SniperLevel = 2;
        controller.FreezeLevel = 2;
        // A click only calls SelectLevel. LevelButton adds no click sound.
        button.onClick.AddListener(controller.SelectLevel);
        return controller;
    }

    private static void BuildUpgradeTree(GameObject main, GameObject upgrades)
    {
        // The funds label is a plain Text with UIFundsController on the same object.
        var funds = Label("Funds", upgrades.transform);
        funds.gameObject.AddComponent<UIFundsController>();
        var treeScroll = Ui("TreeScroll", upgrades.transform);
        // The reset script is given the ScrollRect added to the same object. The Ui call that
        // returns treeScroll runs before both AddComponent calls.
        treeScroll.AddComponent<ScrollViewResetScript>().scrollView = treeScroll.AddComponent<ScrollRect>();
        // An inactive template line, 4 units high and of zero width, that every node gets as
        // LinePrefab. Each tab also has a container object ("GunsLines", "FreezeLines") whose name
        // is passed to the nodes.
        var line = Ui("LinePrefab", upgrades.transform, false);
        line.AddComponent<Image>();
        ((RectTransform)line.transform).sizeDelta = new Vector2(0, 4);

        var guns = Ui("GunsPanel", upgrades.transform);
        var gunsTab = guns.AddComponent<UITreeTabPanelController>();
        Ui("GunsLines", guns.transform);
        var gunsRoot = (RectTransform)Ui("GunsRoot", guns.transform).transform;
        // Nodes with no parent controller get the tab's root RectTransform; child nodes pass a
        // null root and point at their parent. This forms the tree mg1 to mg2 to MainEnergy3, mg1
        // to MainDamage1, cannon to MainEnergy5, and Sniper on its own.
        var mg1 = Node("MainEnergy1", "Machine gun", 0, guns, line, "GunsLines", null, gunsRoot, new Vector2(0, 100), true);
        // soldOnStart is true only for MainEnergy1, MainEnergy2 and MainEnergy4, which are also
        // the nodes with price 0.
        var mg2 = Node("MainEnergy2", "Machine gun II", 0, guns, line, "GunsLines", mg1, null, new Vector2(0, 250), true);
        Node("MainEnergy3", "Machine gun III", 150, guns, line, "GunsLines", mg2, null, new Vector2(0, 400), false);
        // Sits beside mg2 at x 150, so the first machine gun node has two children.
        Node("MainDamage1", "Sharper rounds: +20% damage", 100, guns, line, "GunsLines", mg1, null, new Vector2(150, 250), false);
        var cannon = Node("MainEnergy4", "Cannon", 0, guns, line, "GunsLines", null, gunsRoot, new Vector2(300, 100), true);
        Node("MainEnergy5", "Cannon II", 200, guns, line, "GunsLines", cannon, null, new Vector2(300, 250), false);
        Node("MainFirerate1", "Sniper", 120, guns, line, "GunsLines", null, gunsRoot, new Vector2(-300, 100), false);

        var freeze = Ui("FreezePanel", upgrades.transform);
        var freezeTab = freeze.AddComponent<UITreeTabPanelController>();
        // Only the freeze tab gets UITreePanelOnStartDisabler. The guns tab has none.
        freeze.AddComponent<UITreePanelOnStartDisabler>();
        Ui("FreezeLines", freeze.transform);
        var freezeRoot = (RectTransform)Ui("FreezeRoot", freeze.transform).transform;
        // The freeze tab has its own root and line container, so its nodes never link to the guns
        // tree.
        var freeze1 = Node("FreezeLevel1", "Freeze tower", 80, freeze, line, "FreezeLines", null, freezeRoot, new Vector2(0, 100), false);
        Node("FreezeLevel1Power1", "Colder: +20% slow", 60, freeze, line, "FreezeLines", freeze1, null, new Vector2(0, 250), false);

        var arrow = Ui("TabArrow", upgrades.transform).AddComponent<UIArrowController>();
        var gunsToggle = Tgl("GunsTab", upgrades.transform);
        var freezeToggle = Tgl("FreezeTab", upgrades.transform);
        // The chained assignment puts both tab toggles in one ToggleGroup on the upgrades screen.
        gunsToggle.group = freezeToggle.group = upgrades.AddComponent<ToggleGroup>();
        // Each tab toggle drives its own panel's ChangeState. The next two listeners also refresh
        // the arrow on every change of either toggle.
        gunsToggle.onValueChanged.AddListener(gunsTab.ChangeState);
        freezeToggle.onValueChanged.AddListener(freezeTab.ChangeState);
        gunsToggle.onValueChanged.AddListener(on => arrow.UpdateToggles());
        freezeToggle.onValueChanged.AddListener(on => arrow.UpdateToggles());
        // The arrow's list is guns first, then freeze, the same order the toggles were created in.
        arrow.ToggleList = new System.Collections.Generic.List<Toggle> { gunsToggle, freezeToggle };

        var info = Ui("UpgradeInfo", upgrades.transform).AddComponent<UIUpgradeInfoController>();
        info.Title = Label("UpgradeTitle", info.transform);
        info.Description = Label("UpgradeDescription", info.transform);
        info.Price = Label("UpgradePrice", info.transform);
        // "PURCHASED" and the buy button both exist from the start but are hidden below, until the
        // info controller shows them.
        info.Purchased = Label("UpgradePurchased", info.transform, "PURCHASED");
        info.BuyButton = Btn("BuyButton", info.transform, info.BuyCurrentUpgrade);
        info.Purchased.gameObject.SetActive(false);
        info.BuyButton.gameObject.SetActive(false);
        var turret = Ui("TurretInfo", upgrades.transform).AddComponent<UITurretInfoController>();
        turret.Title = Label("TurretTitle", turret.transform);
        turret.Description = Label("TurretDescription", turret.transform);
        // Four turret buttons, each placed directly on the upgrades screen with a click sound.
        TurretToggle("MGInfo", "Machine gun", "Fast shots at the nearest enemy.", upgrades);
        TurretToggle("CannonInfo", "Cannon", "Slow shells with splash damage.", upgrades);
        TurretToggle("SniperInfo", "Sniper", "Rounds that pierce several enemies.", upgrades);
        TurretToggle("FreezeInfo", "Freeze tower", "Slows every enemy in range.", upgrades);
        MenuBtn("UpgradesBackButton", upgrades.transform, Switch(upgrades, main));
    }

    private static UIUpgradeButtonController Node(string upgrade, string title, int price, GameObject panel, GameObject line, string lines, UIUpgradeButtonController parent, RectTransform root, Vector2 position, bool soldOnStart)
    {
        // The node is a child of the tab panel, not of its parent node. The tree structure lives
        // only in ParentController and RootGameObject.
        var go = Ui(upgrade, panel.transform);
        ((RectTransform)go.transform).anchoredPosition = position;
        go.transform.localPosition = position;
        var button = go.AddComponent<Button>();
        var node = go.AddComponent<UIUpgradeButtonController>();
        // Every node in a tab shares the one inactive line template and names the same line
        // container.
        node.LinePrefab = line;
        node.LineContainerName = lines;
        node.BgImage = go.AddComponent<Image>();
        node.IconImage = Ui(upgrade + "Icon", go.transform).AddComponent<Image>();
        node.PriceLabel = Label(upgrade + "Price", go.transform);
        node.BoughtSprite = new Sprite();
        node.NormalSprite = new Sprite();
        node.NormalColor = Color.white;
        node.DisabledColor = new Color(0.4f, 0.4f, 0.4f);
        node.SelectedColor = new Color(0.6f, 1, 0.6f);
        node.NormalTextColor = Color.white;
        node.DisabledTextColor = new Color(0.5f, 0.5f, 0.5f);
        node.SoldTextColor = new Color(0.3f, 1, 0.3f);
        node.ParentController = parent;
        node.RootGameObject = root;
        node.Name = title;
        // The description is built from the upgrade name, for example "Upgrade MainDamage1.".
        node.Description = "Upgrade " + upgrade + ".";
        node.UpgradePrice = price;
        node.UpgradeType = upgrade;
        node.SoldOnStart = soldOnStart;
        // A click on a node only selects it. Buying goes through the info panel's BuyButton.
        button.onClick.AddListener(node.SetSelected);
        return node;
    }

    private static void TurretToggle(string name, string title, string description, GameObject parent)
    {
        // MenuBtn plays the click sound first, then SetSelected is added after the toggle
        // controller exists.
        var button = MenuBtn(name, parent.transform);
        var toggle = button.gameObject.AddComponent<UIToggleController>();
        toggle.Name = title;
        toggle.Description = description;
        button.onClick.AddListener(toggle.SetSelected);
    }

    private static void BuildSettings(GameObject main, GameObject settings)
    {
        // One AudioSettings on the settings screen receives both sliders.
        var listener = settings.AddComponent<AudioSettings>();
        VolumeSlider("Music", "MusicVolume", settings, listener.ChangeMusic, true);
        VolumeSlider("Effects", "EffectsVolume", settings, listener.ChangeSFX, false);
        MenuBtn("SettingsBackButton", settings.transform, Switch(settings, main));
    }

    /// <summary>
    /// Each slider gets three listeners, in this order: its own volume controller, the gear next to
    /// it, then the AudioSettings method passed in. For example, the "Music" slider uses
    /// "MusicVolume" and ends with ChangeMusic.
    /// </summary>
    private static void VolumeSlider(string name, string pref, GameObject parent, UnityAction<float> listener, bool music)
    {
        var gear = Ui(name + "Gear", parent.transform).AddComponent<UIGearController>();
        var go = Ui(name + "Slider", parent.transform);
        var slider = go.AddComponent<Slider>();
        var volume = go.AddComponent<UISoundSlidersController>();
        volume.SliderPrefName = pref;
        // The cast gives the conditional expression a delegate type, because the two method groups
        // alone have none. The other branch then converts to UnityAction<float>.
        slider.onValueChanged.AddListener(music ? (UnityAction<float>)volume.SetMusicVolume : volume.SetEffectsVolume);
        slider.onValueChanged.AddListener(gear.OnSliderChanged);
        slider.onValueChanged.AddListener(listener);
    }

    /// <summary>
    /// A minimal scene: a canvas holding the tip label, and a loader at the root with three tips.
    /// </summary>
    private static void BuildLoading()
    {
        var canvas = Ui("Canvas", null);
        canvas.AddComponent<Canvas>();
        var loading = Obj("Loading", null).AddComponent<LoadingSceneController>();
        loading.Tips = new[] { "Cannons splash the enemies around their target.", "Tap a rock to have every gun in range shoot it.", "Mines and portals recharge on their own." };
        loading.TipText = Label("TipText", canvas.transform);
    }

    /// <summary>
    /// Builds everything for one level. The Level_01 and Level_02 builds differ only in starting
    /// lives.
    /// </summary>
    private static void BuildLevel()
    {
        // Clearing first means each level load starts from five new, empty pools under the same
        // names, instead of keeping pools from an earlier level.
        PoolManager.Pools.Clear();
        foreach (var pool in new[] { "Enemies", "Towers", "Bullets", "Explosions", "MoneyTags" })
        {
            PoolManager.Pools[pool] = new SpawnPool();
        }
        // One empty clip is shared by every shot, death and explosion sound in the level.
        var clip = new AudioClip();

        var level = Obj("Level", null);
        var settings = level.AddComponent<LevelSettingsInitializer>();
        // Symmetric bounds: 6 above and below the origin and 10.8 to each side, so a field 12 high
        // and 21.6 wide.
        settings.TopAnchor = new Vector2(0, 6f);
        settings.BottomAnchor = new Vector2(0, -6f);
        settings.LeftAnchor = new Vector2(-10.8f, 0);
        settings.RightAnchor = new Vector2(10.8f, 0);
        settings.StartFunds = 150;
        // Reads Player.Scene while building: 5 lives when it is Level_02, 10 otherwise.
        settings.StartLifes = Player.Scene == "Level_02" ? 5 : 10;
        settings.LevelCompleteReward = 100;
        var fx = level.AddComponent<FxInitializer>();
        // The enemy builder refers to "enemy_explosion" and destructible tiles refer to
        // "tile_damage" by name, so these names must match.
        foreach (var name in new[] { "bullet_explosion", "enemy_explosion", "tile_damage" })
        {
            var system = Obj(name, level.transform);
            fx.ParticleSystems.Add(new FxContainer { FxName = name, System = system.AddComponent<ParticleSystem>() });
            system.AddComponent<Renderer>();
            system.AddComponent<ParticleController>();
        }
        Obj("Ads", null).AddComponent<AdsInitializer>();
        var audio = Obj("AudioManager", null);
        audio.AddComponent<AudioManager>().globalAudioSource = audio.AddComponent<AudioSource>();
        var ground = Obj("Ground", null).AddComponent<GroundController>();
        // Ground and path get the same 10 by 6 size and tile size.
        ground.Width = 10;
        ground.Height = 6;
        ground.TileSize = 128;
        var path = Obj("Path", null).AddComponent<PathController>();
        path.Width = 10;
        path.Height = 6;
        path.TileSize = 128;
        // The path runs right along y 0.64 from (-7.04, 0.64) to (0, 0.64), the one point marked
        // as a right turn, then down along x 0.64 to (0.64, -4.48). The road tiles in BuildTiles
        // lie on these two lines.
        path.Positions = new[]
        {
            new PathPoint { Point = new Vector3(-7.04f, 0.64f) },
            new PathPoint { Point = new Vector3(0, 0.64f), IsTurn = true, Type = TurnType.Right },
            new PathPoint { Point = new Vector3(0.64f, 0.64f) },
            new PathPoint { Point = new Vector3(0.64f, 0) },
            new PathPoint { Point = new Vector3(0.64f, -4.48f) }
        };

        var camera = Obj("Main Camera", null);
        camera.transform.position = new Vector3(0, 0, -10);
        // An orthographic size of 3.2 is what Program's show command prints at the start of a
        // level.
        camera.AddComponent<Camera>().orthographicSize = 3.2f;
        var cameraController = camera.AddComponent<CameraController>();
        cameraController.CameraSpeed = 2;
        camera.AddComponent<PinchZoomController>();
        // The camera controller listens to Player's static Pressed event.
        Player.Pressed += cameraController.OnPressed;

        var canvas = Ui("Canvas", null);
        cameraController.Canvas = canvas.AddComponent<Canvas>();
        var state = Obj("GameState", null).AddComponent<GameStateController>();
        // Order is forced by the arguments: BuildClouds needs the placing controller, BuildGameUi
        // needs the root cloud, and BuildEnemies and BuildTutorial need the path and the game
        // state built earlier.
        var placing = BuildTowers(clip);
        var root = BuildClouds(canvas.transform, placing);
        BuildGameUi(canvas.transform, state, root, clip);
        BuildEnemies(level, path, canvas.transform, clip);
        BuildTutorial(canvas.transform, state);
        BuildTiles();

        // A scenery object at (-4.48, 3.2), with no collider.
        var tree = Obj("Tree", null, -4.48f, 3.2f);
        tree.AddComponent<SpriteRenderer>();
        tree.AddComponent<LayerOrderController>();
    }

    private static TowerPlacingController BuildTowers(AudioClip clip)
    {
        // An inactive explosion template on ExplosionLayer, shared by the cannon bullet's splash
        // and the mine.
        var explosion = Obj("Explosion", null, layer: ExplosionLayer);
        explosion.SetActive(false);
        explosion.AddComponent<CircleCollider2D>();
        explosion.AddComponent<BombExplosionController>().Lifetime = 0.3f;
        var mgBullet = Bullet<BulletController>("MGBullet", 12, null);
        // Only the cannon bullet gets a splash object. The machine-gun and sniper bullets pass
        // null.
        var cannonBullet = Bullet<BulletController>("CannonBullet", 8, explosion);
        var sniperBullet = Bullet<PenetrativeBulletController>("SniperBullet", 16, null);
        // Moves the sniper round to PenetratingLayer, the one layer that Meet lets hit both
        // enemies and tiles.
        sniperBullet.layer = PenetratingLayer;
        var sniper = sniperBullet.GetComponent<PenetrativeBulletController>();
        sniper.Trail = sniperBullet.AddComponent<TrailRenderer>();
        sniper.SpriteRenderer = sniperBullet.AddComponent<SpriteRenderer>();

        var placing = Obj("TowerPlacing", null).AddComponent<TowerPlacingController>();
        placing.MachineGunTower = GunTower("MG", mgBullet, clip,
            Gun("MainEnergy1", "MG I", 50, 25, 120, 10, 2.2f, 0, new GunsTurretUpgrade { UpgradeName = "MainDamage1", Damage = 0.2f }),
            Gun("MainEnergy2", "MG II", 60, 55, 150, 14, 2.4f, 0, new GunsTurretUpgrade { UpgradeName = "MainDamage1", Damage = 0.2f }),
            Gun("MainEnergy3", "MG III", 80, 90, 180, 18, 2.6f, 0, new GunsTurretUpgrade { UpgradeName = "MainDamage1", Damage = 0.2f }));
        placing.CannonTower = GunTower("Cannon", cannonBullet, clip,
            Gun("MainEnergy4", "Cannon I", 70, 35, 40, 25, 2.4f, 0.4f),
            Gun("MainEnergy5", "Cannon II", 90, 80, 50, 35, 2.6f, 0.5f));
        // Built as a separate value so PenetrationCount can be set. Only level 1 gets 3; Sniper II
        // keeps the default.
        var sniperLevel = Gun("MainFirerate1", "Sniper I", 90, 45, 30, 60, 4, 0);
        sniperLevel.PenetrationCount = 3;
        placing.SniperTower = GunTower("Sniper", sniperBullet, clip, sniperLevel, Gun("MainFirerate2", "Sniper II", 110, 100, 40, 80, 4.5f, 0));

        // The out parameter returns the controller child, which holds the range collider on
        // RangeLayer and receives the tower's components.
        var freeze = Tower("Freeze", RangeLayer, out var freezeController);
        var freezeTower = freezeController.AddComponent<FreezeTowerController>();
        freezeTower.RootGameObject = freeze;
        freezeTower.Name = "Freeze";
        // Level 1's body starts active and level 2's hidden, like the bodies that GunTower builds.
        freezeTower.Levels = new[]
        {
            new FreezeDronLevelInfo { UpgradeName = "FreezeLevel1", Name = "Freeze I", BuyPrice = 60, SellPrice = 30, FrostFactor = 0.5f, Range = 1.8f, Upgrades = new[] { new FreezeTowerUpgrade { UpgradeName = "FreezeLevel1Power1", FrostFactor = 0.2f } }, Body = Body("FreezeLevel1Body", freezeController, true) },
            new FreezeDronLevelInfo { UpgradeName = "FreezeLevel2", Name = "Freeze II", BuyPrice = 70, SellPrice = 65, FrostFactor = 0.4f, Range = 2.2f, Upgrades = new FreezeTowerUpgrade[0], Body = Body("FreezeLevel2Body", freezeController, false) }
        };
        // Clicker names its object from tower.Name, so Name must be set first; this gives
        // "FreezeClicker".
        Clicker(freeze, freezeTower);
        placing.FreezeTower = freeze;

        // The mine sits on GroundLayer and gets no Clicker and no level bodies, unlike the freeze
        // and gun towers.
        placing.MineTower = Tower("Mine", GroundLayer, out var mineController);
        var mine = mineController.AddComponent<MineTowerController>();
        mine.RootGameObject = placing.MineTower;
        mine.Name = "Mine";
        mine.Explosion = explosion;
        mine.range = 1.2f;
        mine.damage = 50;
        mine.Timer = 1.5f;
        mine.ExplosionClip = clip;
        mine.Upgrades = new[] { new MineTowerUpgrade { UpgradeName = "MineDamage1", Damage = 0.5f } };

        placing.TeleportTower = Tower("Teleport", RangeLayer, out var teleportController);
        // Only the teleport's range collider gets an explicit radius. The other towers keep the
        // default.
        teleportController.GetComponent<CircleCollider2D>().radius = 0.5f;
        var teleport = teleportController.AddComponent<TeleportTowerController>();
        teleport.RootGameObject = placing.TeleportTower;
        teleport.Name = "Teleport";
        teleport.Levels = new[] { new TeleportDronLevelInfo { UpgradeName = "PortalLevel1", Name = "Portal I", WorkTime = 3, Upgrades = new[] { new TeleportTowerUpgrade { UpgradeName = "PortalLevel1Quantity1", Time = 2 } }, Body = Body("PortalBody", teleportController, true) } };

        // Mine and teleport are the towers with cooldowns. Each has a colour for when it is
        // available; NormalColor is the grey otherwise.
        placing.MineCooldown = 3;
        placing.TeleportCooldown = 4;
        placing.LockedIcon = new Sprite();
        placing.NormalColor = new Color(0.5f, 0.5f, 0.5f);
        placing.MineEnabledColor = new Color(1, 0.5f, 0);
        placing.TeleportEnabledColor = new Color(0.3f, 0.5f, 1);
        return placing;
    }

    private static GameObject Bullet<T>(string name, float speed, GameObject splash) where T : BulletController
    {
        // Bullets are inactive templates with a 0.1-radius collider. The T constraint allows both
        // plain and penetrating bullet controllers.
        var go = Obj(name, null);
        go.SetActive(false);
        go.AddComponent<CircleCollider2D>().radius = 0.1f;
        var bullet = go.AddComponent<T>();
        bullet.Speed = speed;
        bullet.BulletSplash = splash;
        return go;
    }

    private static GunsTurretLevelInfo Gun(string upgrade, string name, int price, int sell, float firerate, float damage, float range, float splash, params GunsTurretUpgrade[] upgrades)
    {
        // Takes the upgrades as a params array, so a level with none, like every cannon level,
        // gets an empty array and not null.
        return new GunsTurretLevelInfo { UpgradeName = upgrade, Name = name, BuyPrice = price, SellPrice = sell, Firerate = firerate, Damage = damage, Range = range, SplashDamage = splash, Upgrades = upgrades };
    }

    /// <summary>
    /// An inactive tower prefab: a root holding an ObjectContainer that points at the controller
    /// child, which carries an Animator and the range collider.
    /// </summary>
    private static GameObject Tower(string name, int layer, out GameObject controller)
    {
        // The root starts inactive and the controller child is placed on the given layer, so the
        // range collider uses that layer, not the root's.
        var root = Obj(name + "Tower", null);
        root.SetActive(false);
        controller = Obj(name + "Controller", root.transform, layer: layer);
        // The controller's Animator has no clip events. Level bodies carry their own Animators.
        Anim(controller);
        controller.AddComponent<CircleCollider2D>();
        root.AddComponent<ObjectContainer>().ChildController = controller;
        return root;
    }

    private static TowerLevelController Body(string name, GameObject controller, bool active)
    {
        // A level body under the controller, with its own Animator and ParticleSystem.
        var body = Obj(name, controller.transform);
        body.SetActive(active);
        var level = body.AddComponent<TowerLevelController>();
        level.AnimatorController = body.AddComponent<Animator>();
        level.ParticleSystem = body.AddComponent<ParticleSystem>();
        return level;
    }

    private static void Clicker(GameObject root, TowerBaseController tower)
    {
        // The clicker is on GroundLayer with a box collider, and its UI controller points at the
        // tower controller, not at the root.
        var clicker = Obj(tower.Name + "Clicker", root.transform, layer: GroundLayer);
        clicker.AddComponent<BoxCollider2D>();
        clicker.AddComponent<TurretUIController>().TurretController = tower;
    }

    private static GameObject GunTower(string name, GameObject bullet, AudioClip clip, params GunsTurretLevelInfo[] levels)
    {
        var root = Tower(name, RangeLayer, out var controller);
        var tower = controller.AddComponent<GunsTowerController>();
        tower.RootGameObject = root;
        tower.Name = name;
        tower.Levels = levels;
        // Builds one body per level, and only level 1's body starts active. For MG this gives
        // MGLevel1Body to MGLevel3Body, each with an MGTurretN and an MGGunN that fire the shared
        // bullet.
        for (var i = 0; i < levels.Length; i++)
        {
            var body = Obj(name + "Level" + (i + 1) + "Body", controller.transform);
            body.SetActive(i == 0);
            var level = body.AddComponent<GunTowerLevelContoller>();
            level.AnimatorController = body.AddComponent<Animator>();
            level.ParticleSystem = body.AddComponent<ParticleSystem>();
            level.ShotClip = clip;
            level.Tower = Obj(name + "Turret" + (i + 1), body.transform);
            // Obj sets world position, so the gun is 0.3 above the world origin; this matches a
            // 0.3 local offset only while the inactive tower is built at the origin.
            var gun = Obj(name + "Gun" + (i + 1), level.Tower.transform, 0, 0.3f);
            gun.AddComponent<ParticleSystem>();
            var controllerOfGun = gun.AddComponent<GunController>();
            controllerOfGun.Bullet = bullet;
            controllerOfGun.AnimationTriggerName = "Shot";
            controllerOfGun.ParticlesCount = 3;
            level.Guns = new[] { controllerOfGun };
            // Writes the body back into the array passed in, so the GunsTurretLevelInfo objects in
            // the tower's Levels now reference their bodies.
            levels[i].Body = level;
        }
        Clicker(root, tower);
        return root;
    }

    private static UIRootCloudController BuildClouds(Transform canvas, TowerPlacingController placing)
    {
        var root = Ui("RootCloud", canvas).AddComponent<UIRootCloudController>();
        // One closing button shared by all three clouds as DisablePanel. It starts hidden.
        var closer = Btn("CloseClouds", root.transform, root.Hide).gameObject;
        closer.SetActive(false);
        // A single inactive cell selector on GroundLayer, shared by the simple and road clouds.
        var cell = Obj("CellSelector", null, layer: GroundLayer);
        cell.SetActive(false);

        var simpleGo = Cloud("SimpleCloud", root.transform);
        var simple = simpleGo.AddComponent<UISimpleTowerCloudController>();
        simpleGo.AddComponent<UIScreenOnStartDisabler>();
        simple.RootCloud = root;
        simple.TowerPlacingController = placing;
        simple.DisablePanel = closer;
        simple.CellSelector = cell;
        simple.LockedButton = new Sprite();
        // Four placement buttons, each with a price label; the freeze tower is placed from this
        // cloud too.
        simple.MachineGunButton = Btn("MGButton", simpleGo.transform, simple.PlaceMachineGunTower);
        simple.CannonButton = Btn("CannonButton", simpleGo.transform, simple.PlaceCannonTower);
        simple.SniperButton = Btn("SniperButton", simpleGo.transform, simple.PlaceSniperTower);
        simple.FreezeButton = Btn("FreezeButton", simpleGo.transform, simple.PlaceFreezeTower);
        simple.MachinegunPriceText = Label("MGPrice", simpleGo.transform);
        simple.CannonPriceText = Label("CannonPrice", simpleGo.transform);
        simple.SniperPriceText = Label("SniperPrice", simpleGo.transform);
        simple.FreezePriceText = Label("FreezePrice", simpleGo.transform);

        var roadGo = Cloud("RoadCloud", root.transform);
        var road = roadGo.AddComponent<UIRoadTowerCloudController>();
        roadGo.AddComponent<UIScreenOnStartDisabler>();
        road.RootCloud = root;
        road.TowerPlacingController = placing;
        road.DisablePanel = closer;
        road.CellSelector = cell;
        road.LockedButton = new Sprite();
        road.MineButton = Btn("MineButton", roadGo.transform, road.PlaceMineTower);
        road.TeleportButton = Btn("TeleportButton", roadGo.transform, road.PlaceTeleportTower);
        // These icons are children of the road cloud's buttons but belong to the placing
        // controller, so the buttons must exist first.
        placing.MineImageNormal = Ui("MineIconBack", road.MineButton.transform).AddComponent<Image>();
        placing.MineImageEnabled = Ui("MineIcon", road.MineButton.transform).AddComponent<Image>();
        placing.TeleportImageNormal = Ui("TeleportIconBack", road.TeleportButton.transform).AddComponent<Image>();
        placing.TeleportImageEnabled = Ui("TeleportIcon", road.TeleportButton.transform).AddComponent<Image>();

        var upgradeGo = Cloud("UpgradeCloud", root.transform);
        var upgrade = upgradeGo.AddComponent<UIUpgradeCloudController>();
        upgradeGo.AddComponent<UIScreenOnStartDisabler>();
        upgrade.RootCloud = root;
        upgrade.TowerPlacingController = placing;
        upgrade.DisablePanel = closer;
        // The upgrade cloud has its own inactive selector with a TurretRange child, separate from
        // the cell selector.
        var selector = Obj("TurretSelector", null, layer: GroundLayer);
        selector.SetActive(false);
        upgrade.TurretSelector = selector.AddComponent<UITurretSelector>();
        upgrade.TurretSelector.RadiusGameObject = Obj("TurretRange", selector.transform);
        upgrade.UpgradeButton = Btn("UpgradeButton", upgradeGo.transform, upgrade.Upgrade);
        upgrade.SellButton = Btn("SellButton", upgradeGo.transform, upgrade.Sell);
        upgrade.UpgradeButtonText = Label("UpgradePrice", upgradeGo.transform);
        upgrade.SellButtonText = Label("SellPrice", upgradeGo.transform);

        // The root gets its three clouds last, after each cloud already points back at the root.
        root.SimpleTowerCloudController = simple;
        root.RoadTowerCloudController = road;
        root.UpgradeCloudController = upgrade;
        return root;
    }

    private static GameObject Cloud(string name, Transform parent)
    {
        var go = Ui(name, parent);
        // Every cloud's Show clip ends with Activate and its Hide clip with Deactivate.
        Anim(go, "Show>Activate", "Hide>Deactivate");
        return go;
    }

    private static void BuildGameUi(Transform canvas, GameStateController state, UIRootCloudController root, AudioClip clip)
    {
        var ui = Obj("GameUI", null).AddComponent<GameUIController>();
        ui.rootCloud = root;
        ui.moneyText = Label("Money", canvas);
        ui.lifeText = Label("Lives", canvas);
        // Both tile selectors start hidden on GroundLayer. Only the locked one is animated: its
        // Click clip ends with Deactivate.
        ui.killTileSelector = Obj("KillTileSelector", null, layer: GroundLayer);
        ui.killTileSelector.SetActive(false);
        var locked = Obj("LockedSelector", null, layer: GroundLayer);
        locked.SetActive(false);
        Anim(locked, "Click>Deactivate");
        ui.lockedTileSelector = locked.AddComponent<LockedTileSelectorController>();
        // An inactive money-tag template whose Show clip ends with Despawn. It is a TextMesh, not
        // a UI Text, so Program's show command lists it only while a copy is active.
        var tag = Obj("MoneyTag", null);
        tag.SetActive(false);
        Anim(tag, "Show>Despawn");
        tag.AddComponent<MoneyTagController>().Text = tag.AddComponent<TextMesh>();
        ui.moneyTag = tag.transform;

        // Pause and speed buttons sit directly on the canvas and share one highlight colour.
        state.PauseButton = Btn("PauseButton", canvas, state.PauseGame);
        state.ForwardButton = Btn("SpeedButton", canvas, state.ChangeSpeed);
        state.ActiveButtonsColor = new Color(1, 0.8f, 0.2f);
        Btn("MenuButton", canvas, state.ShowGameMenu);
        // Starts hidden. The game's menu button shows it, and resume hides it again.
        var menu = Ui("GameMenu", canvas, false);
        Anim(menu, "Hide>Deactivate");
        menu.AddComponent<UIBackMaskController>();
        Btn("ResumeButton", menu.transform, state.HideGameMenu);
        Btn("RestartButton", menu.transform, state.ResetGame);
        Btn("ExitGameButton", menu.transform, state.ExitGame);
        state.GameMenuPanel = menu;
        // The win panel's Animator has no events. Its OK button leaves the level like the exit
        // buttons do.
        var win = Ui("WinPanel", canvas, false);
        Anim(win);
        var end = win.AddComponent<UIEndGameScreenController>();
        end.CompleteLevelText = Label("CompleteReward", win.transform);
        end.HalfHealthText = Label("HalfHealthReward", win.transform);
        end.FullHealthText = Label("FullHealthReward", win.transform);
        end.TotalText = Label("TotalReward", win.transform);
        end.OkButton = Btn("OkButton", win.transform, state.ExitGame);
        state.WinGamePanel = end;
        // The lose panel reuses the back-mask controller and offers restart or exit.
        var lose = Ui("LosePanel", canvas, false);
        Anim(lose, "Hide>Deactivate");
        state.LoseGamePanel = lose.AddComponent<UIBackMaskController>();
        Btn("LoseRestartButton", lose.transform, state.ResetGame);
        Btn("LoseExitButton", lose.transform, state.ExitGame);
    }

    private static void BuildEnemies(GameObject level, PathController path, Transform canvas, AudioClip clip)
    {
        // Enemy arguments are speed, health, reward and damage: the trooper moves at 1.2 with 30
        // health, gives 5 and costs 1 life; the tank moves at 0.8 with 80 health, gives 10 and
        // costs 2.
        var trooper = Enemy<TrooperController>("Trooper", 1.2f, 30, 5, 1, clip);
        var body = trooper.GetComponent<EnemyContainer>().EnemyBaseController;
        // The cast holds because Enemy<TrooperController> added exactly that component to the
        // body.
        var soldier = (TrooperController)body;
        // The leg, blood and track effects are children of the body, not the root, so they follow
        // the body's transform.
        soldier.LeftLegParticleSystems = Obj("LeftLeg", body.transform).AddComponent<ParticleSystem>();
        soldier.RightLegParticleSystems = Obj("RightLeg", body.transform).AddComponent<ParticleSystem>();
        soldier.BloodContainer = Obj("Blood", body.transform);
        soldier.BloodParticleSystem = soldier.BloodContainer.AddComponent<ParticleSystem>();
        soldier.BodySpriteRenderer = body.GetComponent<SpriteRenderer>();

        var tank = Enemy<TankController>("LightTank", 0.8f, 80, 10, 2, clip);
        var hull = (TankController)tank.GetComponent<EnemyContainer>().EnemyBaseController;
        hull.TrackParticleSystems = new[] { Obj("LeftTrackMarks", hull.transform).AddComponent<ParticleSystem>(), Obj("RightTrackMarks", hull.transform).AddComponent<ParticleSystem>() };
        hull.AnimateTracks = true;
        hull.LeftTrackAnimator = Obj("LeftTrack", hull.transform).AddComponent<Animator>();
        hull.RightTrackAnimator = Obj("RightTrack", hull.transform).AddComponent<Animator>();
        hull.MinTrackSpeed = 0.5f;
        hull.MaxTrackSpeed = 1.5f;

        // The prefab table lives on the Level object and maps each EnemyType to its inactive
        // template.
        var prefabs = level.AddComponent<PrefabInitializer>();
        prefabs.Prefabs.Add(new EnemyPrefabContainer { Type = EnemyType.Trooper, Prefab = trooper });
        prefabs.Prefabs.Add(new EnemyPrefabContainer { Type = EnemyType.LightTank, Prefab = tank });

        var scenario = Obj("Scenario", null).AddComponent<ScenarioController>();
        scenario.WavesInfo = Label("WavesInfo", canvas);
        var waveText = Ui("WaveText", canvas, false);
        scenario.WaveTextController = waveText.AddComponent<NewWaveTextController>();
        scenario.WaveTextController.animator = Anim(waveText, "Show>Deactivate");
        scenario.WaveTextController.text = waveText.AddComponent<Text>();
        // The first wave comes 1 after the start, with three troopers 1 apart. The second comes 2
        // later, with two tanks 2.5 apart plus two troopers 1 apart from StartTime 1. Every group
        // walks the same path.
        var first = new EnemyWave { DeltaTimeSinceLastWave = 1 };
        first.EnemyGroups.Add(new EnemyGroup { Path = path, Type = EnemyType.Trooper, Count = 3, Delta = 1 });
        var second = new EnemyWave { DeltaTimeSinceLastWave = 2 };
        second.EnemyGroups.Add(new EnemyGroup { Path = path, Type = EnemyType.LightTank, Count = 2, Delta = 2.5f });
        second.EnemyGroups.Add(new EnemyGroup { StartTime = 1, Path = path, Type = EnemyType.Trooper, Count = 2, Delta = 1 });
        scenario.Waves.Add(first);
        scenario.Waves.Add(second);
    }

    private static GameObject Enemy<T>(string name, float speed, float health, int reward, int damage, AudioClip clip) where T : EnemyBaseController
    {
        // The root is inactive and the body carries the collider on EnemyLayer, so only the body
        // takes part in bullet contacts.
        var root = Obj(name, null);
        root.SetActive(false);
        var body = Obj(name + "Body", root.transform, layer: EnemyLayer);
        // The Die clip gets two events, PrepareToDeath and then Despawn; Teleport and Reset get
        // one each.
        Anim(body, "Die>PrepareToDeath", "Die>Despawn", "Teleport>MoveToStartPoint", "Reset>ResetLayer");
        var sprite = body.AddComponent<SpriteRenderer>();
        body.AddComponent<CircleCollider2D>().radius = 0.25f;
        var enemy = body.AddComponent<T>();
        enemy.RootGameObject = root;
        enemy.EnemySprites = new[] { sprite };
        enemy.NominalSpeed = speed;
        enemy.NominalHealth = health;
        enemy.Reward = reward;
        enemy.Damage = damage;
        enemy.DeathSound = clip;
        // Must match an FX name registered in BuildLevel's FxInitializer.
        enemy.ExplosionParticlesName = "enemy_explosion";
        enemy.ExplosionSize = 10;
        enemy.HealthBar = HealthBar(body.transform);
        root.AddComponent<EnemyContainer>().EnemyBaseController = enemy;
        return root;
    }

    private static HealthBarController HealthBar(Transform parent)
    {
        // Because Obj uses world coordinates, the bar lands 0.5 above the parent's world position.
        // For example, a tile at (-1.92, 1.92) puts its bar at (-1.92, 2.42), and an enemy body at
        // the origin at (0, 0.5).
        var bar = Obj("HealthBar", parent, parent.position.x, parent.position.y + 0.5f);
        var controller = bar.AddComponent<HealthBarController>();
        // The inner bar is placed at the bar's own world position.
        controller.HealthbarInner = Obj("HealthBarInner", bar.transform, bar.transform.position.x, bar.transform.position.y);
        return controller;
    }

    private static void BuildTutorial(Transform canvas, GameStateController state)
    {
        var go = Ui("Tutorial", canvas);
        var tutorial = go.AddComponent<UITutorialController>();
        // The Show clip ends with StartAnimations and the Hide clip with Disable. The finish
        // button calls Hide.
        tutorial.TutorialAnimator = Anim(go, "Show>StartAnimations", "Hide>Disable");
        tutorial.StateController = state;
        tutorial.TutorialScrollRect = Ui("TutorialScroll", go.transform).AddComponent<ScrollRect>();
        // Two pages in order, each with its own Animator and a text label named from its page
        // number.
        tutorial.TutorialGroupControllers = new[] { Page(go, 1, "Tap a free tile to build a tower."), Page(go, 2, "Tap the road for a mine or a portal.") };
        tutorial.PrevButton = Btn("TutorialPrev", go.transform, tutorial.PrevStep);
        tutorial.NextButton = Btn("TutorialNext", go.transform, tutorial.NextStep);
        tutorial.FinishButton = Btn("TutorialFinish", go.transform, tutorial.Hide);
    }

    private static UITutorialGroupController Page(GameObject tutorial, int number, string text)
    {
        var page = Ui("TutorialPage" + number, tutorial.transform);
        var group = page.AddComponent<UITutorialGroupController>();
        group.GroupAnimator = page.AddComponent<Animator>();
        Label("TutorialText" + number, page.transform, text);
        return group;
    }

    private static void BuildTiles()
    {
        // Six road tiles along y 0.64 from x -5.76 to 0.64, 1.28 apart, then Road7 to Road9 going
        // down at x 0.64. Together they follow the path's two straight lines.
        var road = new[] { -5.76f, -4.48f, -3.2f, -1.92f, -0.64f, 0.64f };
        for (var i = 0; i < road.Length; i++)
        {
            Tile("Road" + (i + 1), road[i], 0.64f, TileType.Road);
        }
        Tile("Road7", 0.64f, -0.64f, TileType.Road);
        Tile("Road8", 0.64f, -1.92f, TileType.Road);
        Tile("Road9", 0.64f, -3.2f, TileType.Road);
        Tile("Simple1", -1.92f, 1.92f, TileType.Simple);
        Tile("Simple2", 1.92f, -0.64f, TileType.Simple);
        Tile("Simple3", -0.64f, -0.64f, TileType.Simple);
        Tile("Simple4", -3.2f, -0.64f, TileType.Simple);
        // Health and reward apply only to the destructible types. Rock1 has 40 health and gives
        // 15.
        Tile("Rock1", -0.64f, 1.92f, TileType.Distructive, 40, 15);
        var crate = Tile("Crate1", 1.92f, 1.92f, TileType.DistructiveContainer, 40, 10);
        // The crate holds a Simple tile at its own position. SimpleChildren is set after Tile
        // returns because Tile resets it to an empty array.
        crate.SimpleChildren = new[] { Tile("Crate1Slot", 1.92f, 1.92f, TileType.Simple).gameObject };
        Tile("Locked1", 3.2f, 1.92f, TileType.Locked);
        Tile("LockedRock1", 3.2f, -1.92f, TileType.DistructiveLocked, 40, 10);
        // An Unselectable tile, on GroundLayer with a collider like the others.
        Tile("Water1", -4.48f, -1.92f, TileType.Unselectable);
    }

    private static TileController Tile(string name, float x, float y, TileType type, float health = 0, int reward = 0)
    {
        // The three destructible types go on TileLayer, where tile bullets and penetrating rounds
        // can hit them; every other type goes on GroundLayer. For example, Rock1 is on layer 11
        // and Simple1 on layer 16.
        var destructible = type == TileType.Distructive || type == TileType.DistructiveContainer || type == TileType.DistructiveLocked;
        var go = Obj(name, null, x, y, destructible ? TileLayer : GroundLayer);
        go.AddComponent<SpriteRenderer>();
        // The 1.28 square collider matches the 1.28 spacing between tile centres, so neighbouring
        // tiles meet edge to edge.
        go.AddComponent<BoxCollider2D>().size = new Vector2(1.28f, 1.28f);
        var tile = go.AddComponent<TileController>();
        tile.Type = type;
        tile.Health = health;
        tile.Reward = reward;
        tile.HealthBar = HealthBar(go.transform);
        tile.DestroyedSprite = new Sprite();
        tile.SimpleChildren = new GameObject[0];
        // Only destructible tiles name a damage effect. All others get an empty name.
        tile.DamageParticleSystemName = destructible ? "tile_damage" : string.Empty;
        return tile;
    }
}
