/*
 * Slows enemies inside a circular trigger whose radius follows the current level's Range. Each
 * enemy that enters or stays in range is slowed once and tracked in a set. It is sped back up by
 * the same factor when it leaves, when the tower is sold, or around a level change, and OnDie
 * drops dead enemies from the set. Awake adjusts each level by the purchased upgrades. Prices are
 * -1 when a level or install is unavailable, and null when there is no next level.
 */
using Valvalin;
using System;
using System.Collections.Generic;
using UnityEngine;

public class FreezeTowerController : TowerBaseController
{
	public FreezeDronLevelInfo[] Levels;

	private CircleCollider2D _collider;
	private Animator _animator;

	[HideInInspector] public float CurrentRange { get { return Levels[CurrentLevel].Range; } }
	[HideInInspector] public float CurrentFrostFactor { get { return Levels[CurrentLevel].FrostFactor; } }

	[HideInInspector]
	public override int? NextLevelPrice
	{
		get
		{
			// For example, with three levels, level 1 can see level 2, while at level 2 the result
			// is null.
			if (Levels.Length > CurrentLevel + 1)
			{
				if (!Levels[CurrentLevel + 1].IsAvailable)
					return -1;
				return Levels[CurrentLevel + 1].BuyPrice;
			}
			return null;
		}
	}

	[HideInInspector] public override int CurrentLevelPrice { get { return Levels[CurrentLevel].BuyPrice; } }
	[HideInInspector] public override TowerLevelController CurrentBody { get { return Levels[CurrentLevel].Body; } }
	public override float Range { get { return Levels[CurrentLevel].Range; } }
	[HideInInspector] public override int SellPrice { get { return Levels[CurrentLevel].SellPrice; } }
	[HideInInspector] public override string LevelName { get { return Levels[CurrentLevel].Name; } }
	public override string DronName { get { return Name; } }
	[HideInInspector]
	public override int InstallPrice
	{
		get
		{
			// Installing is blocked with -1 unless the first level's upgrade is Sold and listed in
			// GameProcessManager.AllowedUpgrades.
			if (ProgressManager.GetUpgrade(Levels[0].UpgradeName) != UpgradeStates.Sold || !GameProcessManager.AllowedUpgrades.Contains(Levels[0].UpgradeName))
				return -1;
			return Levels[0].BuyPrice;
		}
	}

	private HashSet<EnemyBaseController> enemies = new HashSet<EnemyBaseController>();

	public override void Respawn()
	{
		CurrentLevel = 0;
		enemies.Clear();
		ActivateCurrentBody();
	}

	public override void LevelUp()
	{
		if (CurrentLevel + 1 >= Levels.Length)
			return;

		// The old level's slowdown is removed before the level changes and then reapplied with the
		// new factor, so each tracked enemy carries one slowdown from this tower.
		foreach (var enemy in enemies)
			enemy.SpeedUp(CurrentFrostFactor);
		++CurrentLevel;
		foreach (var enemy in enemies)
			enemy.SlowDown(CurrentFrostFactor);
		ActivateCurrentBody();
		// The charge comes after the increment, so it is the new level's BuyPrice.
		GameProcessManager.SpendMoney(CurrentLevelPrice);
	}

	public void ActivateCurrentBody()
	{
		foreach (var level in Levels)
			level.Body.gameObject.SetActive(false);
		CurrentBody.gameObject.SetActive(true);
	}

	public override void Sell()
	{
		GameProcessManager.AddMoney(SellPrice);
		foreach (var enemy in enemies)
			enemy.SpeedUp(CurrentFrostFactor);
		DespawmTower();
	}

	private void Awake()
	{
		_collider = GetComponent<CircleCollider2D>();
		foreach (var level in Levels)
			level.ApplyUpgrades();
		_collider.radius = CurrentRange;
	}

	private void Update()
	{
		// Refreshing the radius every frame lets a level change reach the collider.
		_collider.radius = CurrentRange;
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		OnTriggerReaction(other);
	}

	private void OnTriggerStay2D(Collider2D other)
	{
		OnTriggerReaction(other);
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		var enemy = other.gameObject.GetComponent<EnemyBaseController>();
		// The Contains check means only enemies this tower slowed get sped up.
		if (enemy != null && enemies.Contains(enemy))
		{
			enemy.SpeedUp(CurrentFrostFactor);
			enemy.OnDie -= OnEnemyDie;
			enemies.Remove(enemy);
		}
	}

	private void OnValidate()
	{
		_collider = GetComponent<CircleCollider2D>();
		_collider.radius = CurrentRange;
	}

	private void OnTriggerReaction(Collider2D other)
	{
		var enemy = other.gameObject.GetComponent<EnemyBaseController>();
		// Dead enemies are ignored, and the set keeps Stay callbacks from stacking slowdowns.
		if (enemy != null && enemy.IsAlive && !enemies.Contains(enemy))
		{
			enemies.Add(enemy);
			enemy.SlowDown(CurrentFrostFactor);
			enemy.OnDie += OnEnemyDie;
		}
	}

	private void OnEnemyDie(EnemyBaseController enemy)
	{
		enemy.OnDie -= OnEnemyDie;
		enemies.Remove(enemy);
	}
}
