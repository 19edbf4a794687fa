/*
 * Drives a foot soldier enemy. Each physics step moves it along the path and turns it toward its
 * heading. Each frame aligns the footstep particles with its facing, and a hit sprays blood along
 * the hit direction. Public methods emit single footstep particles and move the body between the
 * trooper and dead sorting layers.
 */
using Valvalin;
using UnityEngine;

public class TrooperController : EnemyBaseController
{
    public ParticleSystem LeftLegParticleSystems;
    public ParticleSystem RightLegParticleSystems;
    public ParticleSystem BloodParticleSystem;
    public GameObject BloodContainer;
    public SpriteRenderer BodySpriteRenderer;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        Respawn(0);
    }

    private void FixedUpdate()
    {
        if (GameProcessManager.State == GameStates.PLAY && CurrentHealth > 0)
        {
            var lastPosition = RootGameObject.transform.position;
            RootGameObject.transform.position = MoveOn(ref _currentPointIndex, Time.deltaTime * RealSpeed);
            var dir = RootGameObject.transform.position - lastPosition;
            var qDir = Quaternion.FromToRotation(Vector3.up, dir);
            // Turning is capped at RealSpeed * 120 degrees per second, so slowed troopers turn
            // more slowly.
            var angle = Mathf.MoveTowardsAngle(transform.rotation.eulerAngles.z, qDir.eulerAngles.z, RealSpeed * 120 * Time.deltaTime);
            transform.rotation = Quaternion.Euler(0, 0, angle);
        }
    }

    private void Update()
    {
        if (GameProcessManager.State == GameStates.PLAY && CurrentHealth > 0)
        {
            // Degrees converted to radians with the sign reversed, shared by both legs.
            var angle = (360 - transform.rotation.eulerAngles.z) / Mathf.Rad2Deg;
            LeftLegParticleSystems.startRotation = angle;
            RightLegParticleSystems.startRotation = angle;
        }
    }

    public override void DamageEffects(Vector3 direction)
    {
        // Rotates the blood container so the particles spray along the hit direction, then emits
        // 30 of them.
        BloodContainer.transform.rotation = Quaternion.FromToRotation(Vector3.up, direction);
        BloodParticleSystem.Emit(30);
    }

    public override void MoveToStartPoint()
    {
        Move();
    }

    public void EmitLeftLeg()
    {
        LeftLegParticleSystems.Emit(1);
    }

    public void EmitRightLeg()
    {
        RightLegParticleSystems.Emit(1);
    }

    public void PrepareToDeath()
    {
        BodySpriteRenderer.sortingLayerName = "Enemies dead";
    }

    public void ResetLayer()
    {
        BodySpriteRenderer.sortingLayerName = "Enemies trooper";
    }
}
