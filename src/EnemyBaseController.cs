/*
 * Moves a pooled enemy along a PathPoint array made of straight segments and quarter-turn Bezier
 * curves, and handles its damage, death, arrival at the base and teleport back to the path start.
 * Subclasses call MoveOn each physics step and supply DamageEffects and MoveToStartPoint. SetPath
 * must run before any movement. Respawn resets health, speed and path progress so a despawned
 * instance can be reused. Death and arrival both raise OnDie, which wave groups count to tell when
 * they are finished.
 */
using System;
using Valvalin;
using PathologicalGames;
using UnityEngine;

public abstract class EnemyBaseController : DistructableObject
{
    public delegate void EnemyDieEventHandler(EnemyBaseController enemy);

    public event Action<EnemyBaseController> OnTeleport;
    public event EnemyDieEventHandler OnDie;

    [HideInInspector]
    public float DistanceToBaseNominal;

    [HideInInspector]
    public float DistanceToBaseReal;

    public GameObject RootGameObject;
    public SpriteRenderer[] EnemySprites;
    
    public AudioClip DeathSound;
    public float DeathSoundScale = 1;
    public AudioClip DamageSound;
    public int Damage = 1;
    public HealthBarController HealthBar;
    public float NominalSpeed;
    public float NominalHealth;
    public int Reward;

    public string ExplosionParticlesName;
    public int ExplosionSize;

    protected float SpeedRatio = 1;
    protected float RealSpeed;
    protected PathPoint[] _path;
    protected SpriteRenderer _sprite;
    protected Animator _animator;

    /// <summary>
    /// Progress from 0 to 1 along the current segment or curve. CalculateSqrBezier reads this field
    /// directly, so it must be updated before that call.
    /// </summary>
    protected float t;

    // текущий сегмент движения
    protected int _currentPointIndex;

    protected float CurrentHealth;

    /// <summary>
    /// Gives the sprites consecutive sorting orders starting at currentIndex and returns the next
    /// index, wrapped below 32000. For example, three sprites starting at 31998 get 31998, 31999
    /// and 32000, and the method returns 1.
    /// </summary>
    public int SetSpritesOrder(int currentIndex)
    {
        foreach (var sprite in EnemySprites)
        {
            sprite.sortingOrder = currentIndex;
            currentIndex++;
        }
        return (currentIndex % 32000);
    }

    /// <summary>
    /// Restores full health, nominal speed and path progress, and refreshes the health bar so a
    /// reused instance does not show damage from its last life.
    /// </summary>
    public void Respawn(float startTime)
    {
        CurrentHealth = NominalHealth;
        HealthBar.SetValue(CurrentHealth, NominalHealth);
        SpeedRatio = 1;

        IsTeleporting = false;

        RealSpeed = SpeedRatio * NominalSpeed;

        t = 0;
        _currentPointIndex = 0;

        IsAlive = true;

        if (_animator != null)
        {
            _animator.SetTrigger("Reset");
        }
    }

    /// <summary>
    /// Needs at least two path points. Faces the segment at the current index, then advances the
    /// root by RealSpeed * startTime, so an enemy launched late is placed where it would be had it
    /// started on time.
    /// </summary>
    public void SetStartOrientationAndPosition(float startTime)
    {
        if (_path != null && _path.Length >= 2)
        {
            PathPoint point1 = _path[_currentPointIndex];
            PathPoint point2 = _path[_currentPointIndex + 1];
            Vector3 dir = point2.Point - point1.Point;
            Quaternion qDir = Quaternion.FromToRotation(Vector3.up, dir);

            transform.rotation = qDir;
            RootGameObject.transform.position = MoveOn(ref _currentPointIndex, RealSpeed * startTime);
        }

    }

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        _sprite = GetComponent<SpriteRenderer>();
        Respawn(0f);
    }

    /// <summary>
    /// Advances distRemain along the path from point index and returns the new position, moving
    /// index forward as segments are used up. Once index + 1 reaches the path length, the enemy has
    /// arrived and this transform's position is returned.
    /// </summary>
    protected Vector2 MoveOn(ref int index, float distRemain)
    {
        if (index + 1 >= _path.Length)
        {
            GetBase();
            return transform.position;
        }

        DistanceToBaseReal -= distRemain;

        PathPoint point1 = _path[index];
        PathPoint point2 = _path[index + 1];
        PathPoint point3 = _path.Length > index + 2 ? _path[index + 2] : null;

        Vector2 dest = transform.position;

        float dist;

        if (!point1.IsTurn)
        {
            dist = Vector2.Distance(point1.Point, point2.Point);
        }
        else
        {
            // A turn from P1 through control point P2 to P3 is measured as a quarter-circle arc,
            // chord * π / (2√2). A chord of 1.414 means radius 1 and a length of 1.571.
            dist = Vector2.Distance(point1.Point, point3.Point)*Mathf.PI*0.5f/Mathf.Sqrt(2);
        }

        // Fraction of the current segment covered this step: 0.4 units on a segment of length 2
        // gives 0.2.
        float tNext = distRemain/dist;

        if (t + tNext < 1)
        {
            t += tNext;

            if (!point1.IsTurn)
            {
                dest = Vector2.Lerp(point1.Point, point2.Point, t);
            }
            else
            {
                dest = CalculateSqrBezier(point1.Point, point2.Point, point3.Point);
            }
        }
        //далее
        else
        {
            // The segment is finished. A turn moves the index by two because its control point P2
            // is not a segment start.
            if (!point1.IsTurn)
            {
                index++;
            }
            else
            {
                index += 2;
            }

            // Overshoot carried into the next segment. With t = 0.9 and tNext = 0.2 on length 2,
            // this is 0.1 * 2 = 0.2 units.
            float newDistRemain = (t + tNext - 1)*dist;
            // The leftover was subtracted above already, and the call below subtracts it again.
            DistanceToBaseReal += newDistRemain;

            // The next segment starts at its beginning, so t must be zero before the recursive
            // call.
            t = 0;

            dest = MoveOn(ref index, newDistRemain);
        }

        return dest;
    }

    /// <summary>
    /// Quadratic Bezier evaluated at the field t: point1 is the start, point2 the control point and
    /// point3 the end.
    /// </summary>
    protected Vector2 CalculateSqrBezier(Vector2 point1, Vector2 point2, Vector2 point3)
    {
        return (1 - t)*(1 - t)*point1 + //P0
               2*t*(1 - t)*point2 +     //P1
               t*t*point3;              //P2
    }

    /// <summary>
    /// Changes multiply into SpeedRatio, so several slows stack. SlowDown(0.5) followed by
    /// SpeedUp(0.5) restores the earlier speed.
    /// </summary>
    public void SlowDown(float ratio)
    {
        SpeedRatio *= ratio;
        RealSpeed = NominalSpeed*SpeedRatio;
    }

    public void SpeedUp(float ratio)
    {
        SpeedRatio /= ratio;
        RealSpeed = NominalSpeed*SpeedRatio;
    }

    public void SetPath(PathPoint[] path)
    {
        _path = path;
    }

    /// <summary>
    /// Hits on dead enemies and hits below 0.01 in absolute value are ignored. IsAlive is cleared
    /// before the death effects, so later hits cannot pay the reward again. DamageEffects runs on
    /// every accepted hit, including the killing one.
    /// </summary>
    public override void TakeDamage(float damage, Vector3 direction)
    {
        if (!IsAlive || Math.Abs(damage) < 0.01f)
            return;

        CurrentHealth -= damage;
        HealthBar.SetValue(CurrentHealth, NominalHealth);

        if (DamageSound != null) AudioManager.GlobalAudioSource.PlayOneShot(DamageSound);

        if (CurrentHealth <= 0)
        {
            IsAlive = false;

            GameProcessManager.AddMoney(Reward);
            GameUIController.ShowMoneyTag(transform.position, Reward);
            if (OnDie != null)
            {
                OnDie.Invoke(this);
            }

            StartDeath();

            if (DeathSound != null) AudioManager.GlobalAudioSource.PlayOneShot(DeathSound, DeathSoundScale);

            FxManager.EmitCount(ExplosionParticlesName, transform.position, transform.rotation, ExplosionSize);
        }

        DamageEffects(direction);
    }

    /// <summary>
    /// Resetting the trigger first clears any Die trigger still pending. Without an Animator, the
    /// enemy returns to the pool after 0.1 s through Invoke, which finds Despawn by its name.
    /// </summary>
    public void StartDeath()
    {
        if (_animator != null)
        {
            _animator.ResetTrigger("Die");
            _animator.SetTrigger("Die");
        }
        else
        {
            Invoke("Despawn", 0.1f);
        }
    }

    /// <summary>
    /// Returns the root object, not this component's object, to the Enemies pool.
    /// </summary>
    public void Despawn()
    {
        PoolManager.Pools["Enemies"].Despawn(RootGameObject.transform);
    }

    public abstract void DamageEffects(Vector3 direction);

    /// <summary>
    /// Arrival at the end of the path costs Damage lives and pays no reward. It still raises OnDie,
    /// so the group counts the enemy as gone.
    /// </summary>
    public void GetBase()
    {
        GameProcessManager.RemoveLife(Damage);

        IsAlive = false;
        if (OnDie != null)
        {
            OnDie.Invoke(this);
        }
        Despawn();
    }

    /// <summary>
    /// Переносит противника в точку открытия нового пути
    /// </summary>
    public virtual void Teleport()
    {
        // Dead enemies are not teleported. With an Animator, the move waits on the Teleport
        // animation; without one, the subclass moves at once.
        if (CurrentHealth > 0)
        {
            IsTeleporting = true;
            if (_animator != null)
            {
                _animator.SetTrigger("Teleport");
            }
            else MoveToStartPoint();
        }
    }

    /// <summary>
    /// Меняет путь и позицию противника
    /// </summary>
    public void Move()
    {
        // Resets path progress and distance, and gives the sprites new sorting orders above the
        // current ones. It then jumps the root to the first path point and faces it along the
        // first segment.
        t = 0;
        _currentPointIndex = 0;
        ScenarioController.CurrentLayerIndex = SetSpritesOrder(ScenarioController.CurrentLayerIndex);
        DistanceToBaseReal = DistanceToBaseNominal;

        RootGameObject.transform.position = _path[0].Point;
        IsTeleporting = false;

        if (OnTeleport != null)
        {
            OnTeleport.Invoke(this);
        }

        SetStartOrientationAndPosition(0);
    }

    public abstract void MoveToStartPoint();
}
