/*
 * Runs a timed drone that teleports every enemy entering or staying in its trigger circle, unless
 * the enemy is already teleporting. The drone despawns once the current level's WorkTime has
 * passed. Awake applies each level's upgrades once, and Respawn only restarts the timer. Prices
 * are zero and LevelUp does nothing, so the drone stays at its current level.
 */
using System;
using Valvalin;
using UnityEngine;

public class TeleportTowerController : TowerBaseController
{
    public TeleportDronLevelInfo[] Levels;
    private CircleCollider2D _collider;

    private float _workTime;

    void Awake()
    {
        _collider = GetComponent<CircleCollider2D>();
        // Upgrade bonuses are added to the level data here; Respawn does not call this again, so
        // they are not added twice.
        foreach (TeleportDronLevelInfo teleportDronLevelInfo in Levels)
        {
            teleportDronLevelInfo.ApplyUpgrades();
        }
        TurnOn();
    }

    void Update()
    {
        _workTime += Time.deltaTime;
        // With WorkTime 3, the drone despawns on the first frame where the total reaches 3 s.
        if (_workTime >= CurrentWorkTime)
        {
            TurnOff();
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        TriggerReaction(other);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        TriggerReaction(other);
    }

    void OnValidate()
    {
        _collider = GetComponent<CircleCollider2D>();
    }

    private void TriggerReaction(Collider2D other)
    {
        var controller = other.gameObject.GetComponent<EnemyBaseController>();
        // Skips enemies already teleporting, so the stay callback does not call Teleport again
        // while one is under way.
        if (controller != null && !controller.IsTeleporting)
        {
            controller.Teleport();
        }
    }

    public void TurnOn()
    {
        _workTime = 0;
    } 

    public void TurnOff()
    {
        DespawmTower();
    } 

    public float CurrentWorkTime
    {
        get { return Levels[CurrentLevel].WorkTime; }
    }

    public override TowerLevelController CurrentBody
    {
        get { return Levels[CurrentLevel].Body; }
    }

    public override float Range
    {
        // Range is always 0 here; the trigger's reach is whatever radius the collider itself has.
        get { return 0; }
    }

    public float CurrentDamage
    {
        get { return Levels[CurrentLevel].Damage; }
    }

    [HideInInspector]
    public override int? NextLevelPrice
    {
        get { return null; }
    }

    [HideInInspector]
    public override int CurrentLevelPrice
    {
        get { return 0; }
    }

    [HideInInspector]
    public override int SellPrice
    {
        get { return 0; }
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
        get { return 0; }
    }

    public override void LevelUp()
    {
        
    }

    public override void Sell()
    {
        GameProcessManager.AddMoney(SellPrice);
        DespawmTower();
    }

    public override void Respawn()
    {
        TurnOn();
    }
}
