/*
 * Runs a timed mine. Once Timer seconds pass, it plays a sound, spawns a pooled explosion carrying
 * its damage and range, and despawns itself. Awake compounds every sold upgrade into range and
 * damage. The tower has no levels, prices or selling.
 */
using Valvalin;
using PathologicalGames;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class MineTowerController : TowerBaseController
{
	public GameObject Explosion;

	public float range;
	public float damage;
	public float Timer;
	public string UpgradeName;
	public MineTowerUpgrade[] Upgrades;

	private float _currentTime;

	private CircleCollider2D _collider;
	public AudioClip ExplosionClip;

	void Awake()
	{
		_collider = GetComponent<CircleCollider2D>();
		// The radius takes range before the upgrades below are added; the explosion later receives
		// the upgraded range.
		_collider.radius = Range;

		foreach (var mineTowerUpgrade in Upgrades)
		{
			if (ProgressManager.GetUpgrade(mineTowerUpgrade.UpgradeName) == UpgradeStates.Sold)
			{
				// Each sold upgrade multiplies by 1 plus its fraction, so upgrades compound: range
				// 2 with two 0.5 upgrades gives 2 * 1.5 * 1.5 = 4.5.
				range += range*mineTowerUpgrade.Range;
				damage += damage * mineTowerUpgrade.Damage;
			}
		}

	}


	void Update()
	{
		// Bang fires on the first frame where the timer has reached Timer; Respawn sets
		// _currentTime back to 0.
		if (_currentTime >= Timer)
		{
			Bang();
		}
		_currentTime += Time.deltaTime;
	}


   /// <summary>
   /// Keeps the collider radius in step with range when values change in the editor.
   /// </summary>
   void OnValidate()
    {
        _collider = GetComponent<CircleCollider2D>();
	    _collider.radius = Range;
	}

	private void Bang()
	{
		if (ExplosionClip != null)
		{
			AudioManager.GlobalAudioSource.PlayOneShot(ExplosionClip);
		}

			
		// The explosion is spawned from the Explosions pool at the mine's position and rotation,
		// then given the mine's damage and range.
		var pool = PoolManager.Pools["Explosions"].Spawn(Explosion.transform, gameObject.transform.position, gameObject.transform.rotation);
		var controller = pool.GetComponent<BombExplosionController>();
		controller.SetSettings(damage, range);
		DespawmTower();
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
        get { return null; }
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

    public override TowerLevelController CurrentBody
    {
        get { return null; }
    }

    public override float Range
    {
        get { return range; }
    }

    public override void LevelUp()
    {
    }

    public override void Sell()
    {
    }

    public override void Respawn()
    {
        _currentTime = 0;
    }
}
