/*
 * Fires one pooled bullet per call. It emits sparkle particles, spawns the Bullet prefab from the
 * "Bullets" pool at SpawnPosition with the given rotation, and hands the target and damage to its
 * BulletController. SpawnPosition falls back to this transform.
 */
using PathologicalGames;
using UnityEngine;

public class GunController : MonoBehaviour
{
	public Transform SpawnPosition;
	public GameObject Bullet;
	public string AnimationTriggerName;
	public int ParticlesCount;

	private ParticleSystem _sparklesParticleSystem;

	private void Awake()
	{
		_sparklesParticleSystem = GetComponent<ParticleSystem>();
		if (SpawnPosition == null)
			SpawnPosition = transform;
	}

	public void Fire(float damage, float splashDamage, int penetrationCount, DistructableObject target, Quaternion rotation)
	{
		_sparklesParticleSystem.Emit(ParticlesCount);
		GameObject instance = PoolManager.Pools["Bullets"].Spawn(Bullet.transform, SpawnPosition.position, rotation).gameObject;
		BulletController bulletController = instance.GetComponent<BulletController>();
		bulletController.SetTarget(target, damage, splashDamage, penetrationCount);
	}
}
