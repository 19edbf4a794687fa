/*
 * Applies one-shot area damage from a pooled explosion. SetSettings sets the damage and trigger
 * radius, then schedules the explosion's return to the "Explosions" pool after Lifetime seconds.
 * Each DistructableObject that enters or stays in the circle is hit at most once, and only during
 * the first ten physics steps after SetSettings.
 */
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;

public class BombExplosionController : MonoBehaviour
{
	public float Damage;
	public float Range;
	public float Lifetime;

	private CircleCollider2D _collider;
	private int _period;
	/// <summary>
	/// Holds the objects already hit since the last SetSettings, so Enter and Stay callbacks cannot
	/// damage the same object twice.
	/// </summary>
	private HashSet<DistructableObject> enemies = new HashSet<DistructableObject>();

	private void Awake()
	{
		_collider = GetComponent<CircleCollider2D>();
	}

	private void FixedUpdate()
	{
		_period++;
	}

	public void SetSettings(float damage, float range)
	{
		Damage = damage;
		Range = range;
		_collider.radius = range;
		_period = 0;
		enemies.Clear();
		PoolManager.Pools["Explosions"].Despawn(gameObject.transform, Lifetime);
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		Boom(other);
	}

	private void OnTriggerStay2D(Collider2D other)
	{
		Boom(other);
	}

	private void OnValidate()
	{
		_collider = GetComponent<CircleCollider2D>();
		_collider.radius = Range;
	}

	private void Boom(Collider2D other)
	{
		// Once more than ten FixedUpdate ticks have passed, the blast deals no more damage, though
		// the object stays until it is despawned.
		if (_period > 10)
			return;
		var distructableObject = other.gameObject.GetComponent<DistructableObject>();
		if (distructableObject != null && !enemies.Contains(distructableObject))
		{
			enemies.Add(distructableObject);
			distructableObject.TakeDamage(Damage, Vector3.zero);
		}
	}
}
