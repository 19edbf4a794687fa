/*
 * Runs a rotating gun turret. It targets either a tile the player chose or the alive enemy in its
 * trigger circle that is closest to the base, turns toward that target and fires through the
 * active level body's Shot call at a fixed period. Per-level numbers come from Levels indexed by
 * CurrentLevel. ApplySettings copies them into private fields, so it must run after every change
 * of CurrentLevel. The trigger callbacks keep _enemies and the enemy event subscriptions in step,
 * and FixedUpdate reads CurrentTileToKill and CurrentEnemy. The static LastTileToKill and
 * ActiveTowers are shared by every tower, so KillTile and AbortKilling can retarget all of them at
 * once.
 */
using System;
using System.Collections.Generic;
using Valvalin;
using UnityEngine;
using Object = UnityEngine.Object;

public class GunsTowerController : TowerBaseController
{
    /// <summary>
    /// Tile last picked through KillTile, shared by all towers; a tower built or upgraded later
    /// aims at it through TryLocateCurrentTile if the tile is still selected and alive.
    /// </summary>
    public static TileController LastTileToKill;

    /// <summary>
    /// Towers are added in Respawn and removed in Sell; KillTile and AbortKilling iterate it, and
    /// ResetStaticFields empties it along with LastTileToKill.
    /// </summary>
    public static HashSet<GunsTowerController> ActiveTowers = new HashSet<GunsTowerController>(); 
    private GameObject _towerBody;
    /// <summary>
    /// Level body cast from CurrentBody in ApplySettings; it stays null when the body is not a
    /// GunTowerLevelContoller, and FixedUpdate calls Shot on it.
    /// </summary>
    private GunTowerLevelContoller _towerLevelContoller;
    /// <summary>
    /// Tile target set by SetAimTile; FixedUpdate prefers it over CurrentEnemy and drops it once
    /// the tile is no longer alive.
    /// </summary>
    public TileController CurrentTileToKill;
    public EnemyBaseController CurrentEnemy;
    /// <summary>
    /// Alive enemies seen by the trigger, each held once, each with OnDie and OnTeleport subscribed
    /// to OnEnemyDie until it leaves, dies or teleports, or until the tower is sold.
    /// </summary>
    private List<EnemyBaseController> _enemies = new List<EnemyBaseController>(); 

    public GunsTurretLevelInfo[] Levels;
    private CircleCollider2D _rangeCollider;
    /// <summary>
    /// Seconds gathered since the last shot; FixedUpdate adds time on every play step and clamps it
    /// to _shotPeriod while a target exists, so idle time yields at most one immediate shot.
    /// </summary>
    private float _lastShot;
    private Animator _animator;
    /// <summary>
    /// _shotPeriod through _splashDamage hold the current level's values and are written only by
    /// ApplySettings.
    /// </summary>
    private float _shotPeriod;
    private float _damage;
    private float _range;
    /// <summary>
    /// True while the body is more than 2 degrees from the target heading; no shot is fired then.
    /// </summary>
    private bool _isAiming;
    private float _lastShotPeriod;
    private int _penetrationCount;
    private float _splashDamage;

    [HideInInspector]
    public float Firerate
    {
        get { return Levels[CurrentLevel].Firerate; }
    }

    [HideInInspector]
    public float Damage
    {
        get { return Levels[CurrentLevel].Damage; }
    }

    [HideInInspector]
    public override float Range
    {
        get { return Levels[CurrentLevel].Range; }
    }

    [HideInInspector]
    public override int? NextLevelPrice
    {
        get
        {
            // Null means there is no further level, -1 means the next level exists but is not
            // available, and any other value is that level's BuyPrice.
            if (Levels.Length > CurrentLevel + 1)
            {
                if (!Levels[CurrentLevel + 1].IsAvailable)
                {
                    return -1;
                }
                return Levels[CurrentLevel + 1].BuyPrice;
            }
            return null;
        }
    }

    [HideInInspector]
    public override int CurrentLevelPrice
    {
        get { return Levels[CurrentLevel].BuyPrice; }
    }

    [HideInInspector]
    public override int SellPrice
    {
        get { return Levels[CurrentLevel].SellPrice; }
    }

    [HideInInspector]
    public override string LevelName
    {
        get { return Levels[CurrentLevel].Name; }
    }

    public override string DronName
    {
        get { return Name; }
    }

    [HideInInspector]
    public override int InstallPrice
    {
        get
        {
            // Returns -1 unless level 0's upgrade is Sold in progress and listed in
            // GameProcessManager.AllowedUpgrades; otherwise returns level 0's BuyPrice.
            if (ProgressManager.GetUpgrade(Levels[0].UpgradeName) != UpgradeStates.Sold || !GameProcessManager.AllowedUpgrades.Contains(Levels[0].UpgradeName))
            {
                return -1;
            }
            return Levels[0].BuyPrice;
        }
    }

    [HideInInspector]
    public override TowerLevelController CurrentBody
    {
        get { return Levels[CurrentLevel].Body; }
    }

    [HideInInspector]
    public int PenetrationCount
    {
        get { return Levels[CurrentLevel].PenetrationCount; }
    }

    [HideInInspector]
    public float SplashDamage
    {
        get { return Levels[CurrentLevel].SplashDamage; }
    }

    void Awake()
    {
        _animator = GetComponent<Animator>();
        _rangeCollider = GetComponent<CircleCollider2D>();
        _lastShot = 0;

        // Each level applies its upgrades once here, before ApplySettings reads Firerate, Damage
        // and the other level values.
        foreach (GunsTurretLevelInfo gunsTurretLevelInfo in Levels)
        {
            gunsTurretLevelInfo.ApplyUpgrades();
        }

        ApplySettings(true);
    }


    public static void ResetStaticFields()
    {
        LastTileToKill = null;
        ActiveTowers.Clear();
    }

    /// <summary>
    /// Returns the tower to level 0 with no targets and a fresh shot timer, then picks up the
    /// shared tile target if one is still selected.
    /// </summary>
    public override void Respawn()
    {
        ActiveTowers.Add(this);

        // Only the level 0 body stays active; every other level body is hidden.
        CurrentLevel = 0;
        foreach (GunsTurretLevelInfo towerLevelController in Levels)
        {
            towerLevelController.Body.gameObject.SetActive(false);
        }
        CurrentBody.gameObject.SetActive(true);
        _enemies.Clear();
        _isAiming = false;
        _lastShot = 0;
        _lastShotPeriod = 0;
        CurrentEnemy = null;
        CurrentTileToKill = null;
        // ApplySettings must follow the CurrentLevel reset so the stored fields and collider
        // radius match level 0, and TryLocateCurrentTile then measures against that level's Range.
        ApplySettings(true);
        TryLocateCurrentTile();
    }

    private void FixedUpdate()
    {
        if (GameProcessManager.State != GameStates.PLAY)
        {
            return;
        }

        // A destroyed tile is dropped here so the turret falls back to CurrentEnemy in the same
        // step.
        if (CurrentTileToKill != null && !CurrentTileToKill.IsAlive)
        {
            CurrentTileToKill = null;
        }

        if (CurrentTileToKill != null ||
            CurrentEnemy != null && CurrentEnemy.IsAlive)
        {
            Vector2 dir;
            if (CurrentTileToKill != null)
            {
                dir = CurrentTileToKill.transform.position - transform.position;
            }
            else
            {
                dir = CurrentEnemy.transform.position - transform.position;
            }

            var targetRot = Quaternion.FromToRotation(Vector2.up, dir);
            
            // Turns at most 360 degrees per second; inside FixedUpdate Time.deltaTime is the fixed
            // step, so with 0.02 s steps the body turns up to 7.2 degrees per step.
            float  z = Mathf.MoveTowardsAngle(_towerBody.transform.rotation.eulerAngles.z, targetRot.eulerAngles.z, Time.deltaTime* 360);
            var rot = Quaternion.Euler(0, 0, z);
            // Compares the new rotation with the target heading: more than 2 degrees away still
            // counts as aiming, and firing is blocked.
            _isAiming = Math.Abs(Mathf.DeltaAngle(rot.eulerAngles.z, targetRot.eulerAngles.z)) > 2;
            // Clamping means that time spent without a target, or while turning, never banks more
            // than one shot.
            if (_lastShot >= _shotPeriod)
            {
                _lastShot = _shotPeriod;
            }

            _towerBody.transform.rotation = rot;

            if (_lastShot >= _shotPeriod && !_isAiming)
            {
                // Removes whole periods from _lastShot; because it was clamped to _shotPeriod it
                // becomes 0, for example period 0.5 and _lastShot 0.5 give 0.5 - 1 * 0.5 = 0.
                _lastShot = _lastShot - (int)(_lastShot / _shotPeriod) * _shotPeriod;

                
               
                // A chosen tile takes priority over the enemy; both shots use the stored damage,
                // splash and penetration values and the body's current rotation.
                if (CurrentTileToKill != null)
                {
                    _towerLevelContoller.Shot(_damage, _splashDamage, _penetrationCount, CurrentTileToKill, _towerBody.transform.rotation);
                }
                else
                {
                    _towerLevelContoller.Shot(_damage,_splashDamage, _penetrationCount, CurrentEnemy, _towerBody.transform.rotation);
                }
            }
        }
        // Time accrues on every play step, with or without a target.
        _lastShot += Time.deltaTime;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        ProcessCollision(other);
    }

    void OnTriggerStay2D(Collider2D other)
    {
       ProcessCollision(other);
    }

    /// <summary>
    /// Called on both enter and stay, so an enemy that is already inside when it becomes alive is
    /// still picked up; the Contains check keeps each enemy, and its pair of handlers, to one
    /// entry.
    /// </summary>
    private void ProcessCollision(Collider2D other)
    {
        var enemy = other.gameObject.GetComponent<EnemyBaseController>();
        if (enemy != null && enemy.IsAlive && !_enemies.Contains(enemy))
        {
            _enemies.Add(enemy);
            // Only an empty CurrentEnemy is filled here; a newcomer closer to the base does not
            // replace the present target until that target dies, teleports or leaves.
            if (CurrentEnemy == null)
            {
                CurrentEnemy = GetAliveEnemy();
            }
            enemy.OnDie += OnEnemyDie;
            enemy.OnTeleport += OnEnemyDie;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        var enemy = other.gameObject.GetComponent<EnemyBaseController>();
        if (enemy != null)
        {      
            _enemies.Remove(enemy);
            enemy.OnDie -= OnEnemyDie;
            enemy.OnTeleport -= OnEnemyDie;
            // The target is picked again on every exit, even when a different enemy left.
            CurrentEnemy = GetAliveEnemy();
        }
    }

    /// <summary>
    /// Returns the alive enemy with the smallest DistanceToBaseReal and keeps the first one found
    /// on ties; returns null when the list is empty or no enemy in it is alive.
    /// </summary>
    private EnemyBaseController GetAliveEnemy()
    {
        EnemyBaseController enemy = null;

        foreach (EnemyBaseController controller in _enemies)
        {
            if (controller.IsAlive)
            {
                if (enemy == null)
                {
                    enemy = controller;
                    continue;
                }

                if (enemy.DistanceToBaseReal > controller.DistanceToBaseReal)
                {
                    enemy = controller;
                }
            }
        }
        return enemy;
    }

    /// <summary>
    /// Handles both death and teleport: removes and unsubscribes the enemy, and picks a new target
    /// only when it was the current one.
    /// </summary>
    private void OnEnemyDie(EnemyBaseController enemy)
    {
        _enemies.Remove(enemy);
        enemy.OnDie -= OnEnemyDie;
        enemy.OnTeleport -= OnEnemyDie;
        if (enemy == CurrentEnemy)
        {
           CurrentEnemy = GetAliveEnemy();
        }
    }

    public override void LevelUp()
    {
        // Only the bounds of Levels are checked; after the increment, CurrentLevelPrice is the new
        // level's BuyPrice, so that is the amount spent.
        if (CurrentLevel + 1 < Levels.Length)
        {
            CurrentLevel++;
            foreach (GunsTurretLevelInfo towerLevelController in Levels)
            {
                towerLevelController.Body.gameObject.SetActive(false);
            }
            CurrentBody.gameObject.SetActive(true);
            ApplySettings(true);
            TryLocateCurrentTile();
            GameProcessManager.SpendMoney(CurrentLevelPrice);
        }
    }

    public void ApplySettings(bool resetRotation = true)
    {
        // Rotation carried to the new body: the old body's rotation when resetRotation is true and
        // a body exists, otherwise zero.
        Quaternion rot = Quaternion.Euler(0, 0, 0);
        if (resetRotation && _towerBody != null)
        {
            rot = _towerBody.transform.rotation;
        }
        // When the cast fails, the previous _towerBody is kept.
        _towerLevelContoller = CurrentBody as GunTowerLevelContoller;

        if (_towerLevelContoller != null)
        {
            _towerBody = _towerLevelContoller.Tower;
            _towerBody.transform.rotation = rot;
        }

        // Firerate is shots per minute turned into seconds per shot, so 120 gives 0.5 s; a
        // Firerate of 0 gives an infinite float period and the tower never fires.
        _shotPeriod = 60/Firerate;
        _damage = Damage;
        _range = Range;
        _rangeCollider.radius = _range;
        _penetrationCount = PenetrationCount;
        // Splash is a fraction of the direct damage: Damage 10 with SplashDamage 0.5 gives 5.
        _splashDamage = _damage*SplashDamage;
        _rangeCollider.radius = _range;
    }

    /// <summary>
    /// Pays out, starts the Sell animation and leaves ActiveTowers before despawning, then
    /// unsubscribes from every tracked enemy so none of them calls back into this tower.
    /// </summary>
    public override void Sell()
    {
        GameProcessManager.AddMoney(SellPrice);
        _animator.SetTrigger("Sell");
        ActiveTowers.Remove(this);
        DespawmTower();
        foreach (EnemyBaseController enemyBaseController in _enemies)
        {
            enemyBaseController.OnDie -= OnEnemyDie;
            enemyBaseController.OnTeleport -= OnEnemyDie;
        }
        _enemies.Clear();
    }

    public static void KillTile(TileController tileController)
    {
        // The previous tile is deselected only when a different tile is chosen.
        if (LastTileToKill != null &&
            LastTileToKill != tileController)
        {
            LastTileToKill.IsSelected = false;   
        }

        LastTileToKill = tileController;
        GameUIController.ShowKillTileSelector(LastTileToKill);

        // Every active tower is retargeted; towers out of reach clear their tile target.
        foreach (GunsTowerController gunsTowerController in ActiveTowers)
        {
            gunsTowerController.SetAimTile(tileController);
        }      
    }

    
    /// <summary>
    /// Hides the selector and clears each tower's tile target but leaves LastTileToKill set.
    /// </summary>
    public static void AbortKilling()
    {
        GameUIController.HideKillTileSelector();
        foreach (GunsTowerController gunsTowerController in ActiveTowers)
        {
            gunsTowerController.AbortKillingTile();
        }
    }

    private void AbortKillingTile()
    {
        CurrentTileToKill = null;
    }

    private void SetAimTile(TileController tileController)
    {
        // Subtracts 0.64 from the centre distance, so tiles slightly beyond Range still count:
        // Range 2 and a tile 2.5 away give 1.86, which is in reach.
        float distance = Vector2.Distance(tileController.transform.position, transform.position) - 0.64f;
        if (distance <= Range)
        {
            CurrentTileToKill = tileController;
        }
        else
        {
            CurrentTileToKill = null;
        }
        
    }

    private void TryLocateCurrentTile()
    {
        // Aims only at a tile that is still selected and alive; otherwise CurrentTileToKill is
        // left as it was.
        if (LastTileToKill != null &&
            LastTileToKill.IsSelected && 
            LastTileToKill.IsAlive)
        {
            SetAimTile(LastTileToKill);
        }
    }
}
