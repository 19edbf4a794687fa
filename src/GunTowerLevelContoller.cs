/*
 * Cycles through its guns on each Shot call: it plays the shot clip, fires the current gun and
 * sets that gun's animator trigger, then advances the index. With three guns the order is 0, 1, 2,
 * 0.
 */
using UnityEngine;

public class GunTowerLevelContoller : TowerLevelController
{
	public GameObject Tower;
	public GunController[] Guns;
	public AudioClip ShotClip;
	public float ShotVolumeScale = 1.0f;

	private Animator _animator;
	private int _currentStrokeIndex;

	private void Awake()
	{
		_animator = GetComponent<Animator>();
	}

	public override void Shot(float damage, float splashDamage, int penetrationCount, DistructableObject target, Quaternion rotation)
	{
		var gun = Guns[_currentStrokeIndex];
		AudioManager.GlobalAudioSource.PlayOneShot(ShotClip, ShotVolumeScale);
		gun.Fire(damage, splashDamage, penetrationCount, target, rotation);
		_animator.SetTrigger(gun.AnimationTriggerName);
		_currentStrokeIndex = (_currentStrokeIndex + 1) % Guns.Length;
	}
}
