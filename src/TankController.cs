/*
 * Drives a tank enemy. Each physics step advances it along the path and turns it gradually toward
 * its travel direction. Each frame aims the track particles and sets track animation speeds for
 * turns. Track emission is switched off across a teleport and turned back on shortly after the
 * jump.
 */
using Valvalin;
using UnityEngine;

public class TankController : EnemyBaseController
{
    public ParticleSystem[] TrackParticleSystems;
    public bool AnimateTracks;
    public Animator LeftTrackAnimator;
    public Animator RightTrackAnimator;
    public float MinTrackSpeed;
    public float MaxTrackSpeed;
    public float InitialUnderTankLifeTime = 1f;
    public float TrackParticleLifeTime = 1f;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        _sprite = GetComponent<SpriteRenderer>();
        Respawn(0);
    }

    private void FixedUpdate()
    {
        if (GameProcessManager.State == GameStates.PLAY && CurrentHealth > 0)
        {
            var lastPosition = RootGameObject.transform.position;
            // In FixedUpdate, Time.deltaTime returns the fixed step, so the distance per step is
            // RealSpeed times that step.
            RootGameObject.transform.position = MoveOn(ref _currentPointIndex, RealSpeed*Time.deltaTime);
            var dir = RootGameObject.transform.position - lastPosition;
            var qDir = Quaternion.FromToRotation(Vector3.up, dir);
            // Rotation toward the travel direction is capped at RealSpeed * 120 degrees per
            // second, so slowed tanks also turn more slowly.
            var angle = Mathf.MoveTowardsAngle(transform.rotation.eulerAngles.z, qDir.eulerAngles.z, RealSpeed*120*Time.deltaTime);
            transform.rotation = Quaternion.Euler(0, 0, angle);
        }
    }

    private void Update()
    {
        if (GameProcessManager.State == GameStates.PLAY && CurrentHealth > 0)
        {
            foreach (var trackParticleSystem in TrackParticleSystems)
            {
                // Converts the tank's z angle to radians, with the sign reversed, for the particle
                // start rotation.
                trackParticleSystem.startRotation = (360-transform.rotation.eulerAngles.z)/Mathf.Rad2Deg;
                // Slower tanks leave longer-lived particles. SpeedRatio 0.5 with both lifetimes at
                // 1 gives 1 / 0.5 + 1 = 3 seconds.
                trackParticleSystem.startLifetime = InitialUnderTankLifeTime/SpeedRatio + TrackParticleLifeTime;
            }

            if (AnimateTracks)
            {
                // The inner track of a turn runs at MinTrackSpeed and the outer one at
                // MaxTrackSpeed.
                if (_path[_currentPointIndex].Type == TurnType.Normal)
                {
                    LeftTrackAnimator.speed = 1;
                    RightTrackAnimator.speed = 1;
                }
                else if (_path[_currentPointIndex].Type == TurnType.Left)
                {
                    LeftTrackAnimator.speed = MinTrackSpeed;
                    RightTrackAnimator.speed = MaxTrackSpeed;
                }
                else if (_path[_currentPointIndex].Type == TurnType.Right)
                {
                    LeftTrackAnimator.speed = MaxTrackSpeed;
                    RightTrackAnimator.speed = MinTrackSpeed;
                }
            }
        }
    }

    public override void MoveToStartPoint()
    {
        foreach (var trackParticleSystem in TrackParticleSystems)
        {
            trackParticleSystem.enableEmission = false;
        }

        Move();

        // The string must match the ReserParticles method name. Emission resumes 0.1 s after Move
        // has placed the tank at the start point.
        Invoke("ReserParticles", 0.1f);
    }

    private void ReserParticles()
    {
        foreach (var trackParticleSystem in TrackParticleSystems)
        {
            trackParticleSystem.enableEmission = true;
        }
    }

    public override void DamageEffects(Vector3 direction)
    {
    }
}
