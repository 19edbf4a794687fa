/*
 * Moves a pooled projectile toward a DistructableObject target and damages that target on contact.
 * GunController spawns the bullet and calls SetTarget. When the target dies, teleports or is
 * cleared, the bullet keeps flying in a straight line instead. A hit may spawn a splash explosion
 * from the "Explosions" pool. Despawn returns the bullet to the "Bullets" pool and emits an effect
 * scaled by damage.
 */
using Valvalin;
using PathologicalGames;
using UnityEngine;

public class BulletController : MonoBehaviour
{
	public int PenetrationCount;
	public float Speed;
	public float Damage;
	public float Splash;
	[HideInInspector] public Vector3 _direction;

	public DistructableObject Target;
	public GameObject BulletSplash;

	public virtual void SetTarget(DistructableObject target, float damage, float splashDamage, int penetrationCount)
	{
		// The direction is captured once at launch and keeps the bullet moving after the target is
		// lost.
		_direction = target.transform.position - transform.position;
		Target = target;
		Damage = damage;
		Splash = splashDamage;
		if (target is EnemyBaseController)
			gameObject.layer = 8;
		else
			gameObject.layer = 9;
	}

	private void FixedUpdate()
	{
		// Bullets freeze in place whenever the game is not in the PLAY state.
		if (GameProcessManager.State != GameStates.PLAY)
			return;
		if (Target != null && Target.IsAlive)
		{
			transform.position = Vector3.MoveTowards(transform.position, Target.transform.position, Speed * Time.fixedDeltaTime);

			if (Target.IsTeleporting)
				Target = null;
		}
		else
		{
			transform.position += _direction.normalized * Speed * Time.fixedDeltaTime;
			// Bullets that pass beyond ±50 units on either axis are recycled.
			if (transform.position.x < -50 || transform.position.x > 50 ||
				transform.position.y < -50 || transform.position.y > 50)
				Despawn();
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (Target != null && other.gameObject == Target.gameObject)
		{
			Target.TakeDamage(Damage, _direction);

			if (Splash > 0.01f)
			{
				GameObject instance = PoolManager.Pools["Explosions"].Spawn(BulletSplash.transform, transform.position, transform.rotation).gameObject;
				BombExplosionController bombExplosionController = instance.GetComponent<BombExplosionController>();
				// The splash radius is fixed at 1.5 whatever the firing tower is.
				bombExplosionController.SetSettings(Splash, 1.5f);
			}
			Despawn();
		}
	}

	public void Despawn()
	{
		if (!(Target is TrooperController))
		{
			FxManager.EmitCount("bullet_explosion", transform.position, (int)Damage);
		}
		PoolManager.Pools["Bullets"].Despawn(transform);
	}
}
