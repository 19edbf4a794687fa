/*
 * Moves a bullet toward its target and then on past it in a straight line, damaging each
 * destructible object it passes through until its penetration count is used up. With a count of 1
 * it only hurts its target; otherwise it hides its sprite inside each hit object and shows it
 * again on exit.
 */
using Valvalin;
using PathologicalGames;
using UnityEngine;

public class PenetrativeBulletController : BulletController
{
    private int _enemiesPenetrated;
    private bool _reachedTarget;
    private bool _currentEnemyIsHuman;

    public TrailRenderer Trail;
    public SpriteRenderer SpriteRenderer;

    public override void SetTarget(DistructableObject target, float damage, float splash, int penetrationCount)
    {
        // The direction is fixed here and never updated, so after losing the target the bullet
        // keeps the heading it had at launch.
        _direction = target.transform.position - transform.position;
        _enemiesPenetrated = 0;
        PenetrationCount = penetrationCount;
        _reachedTarget = false;
        Target = target;
        Damage = damage;
    }


    void FixedUpdate()
    {
        if (GameProcessManager.State != GameStates.PLAY)
        {
            return;
        }
       
        // Homes in only while the target lives and has not been reached; a teleporting target is
        // dropped, which switches the bullet to straight flight on the next step.
        if (Target != null &&
            Target.IsAlive &&
            !_reachedTarget)
        {
            transform.position = Vector3.MoveTowards(transform.position,
                                    Target.transform.position,
                                    Speed*Time.fixedDeltaTime);
            if (Target.IsTeleporting)
            {
                Target = null;
            }
           
        }
        else
        {
            // Straight flight; leaving the square from -50 to 50 on either axis despawns the
            // bullet.
            transform.position = transform.position + _direction.normalized*Speed*Time.fixedDeltaTime;
            if (transform.position.x < -50 ||
                transform.position.x > 50 ||
                transform.position.y < -50 ||
                transform.position.y > 50)
            {
                Despawn();
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // With a count of 1, anything other than the target is ignored, and hitting the target
        // deals full damage and ends the bullet.
        if (PenetrationCount == 1)
        {
            if (Target != null && other.gameObject == Target.gameObject)
            {
                Target.TakeDamage(Damage, _direction);
                Despawn();
            }
        }
        else
        {
            if (Target != null && other.gameObject == Target.gameObject)
            {
                // Reaching the target stops homing, so the bullet flies on through it.
                _reachedTarget = true;
            }

            var obj = other.gameObject.GetComponent<DistructableObject>();
            if (obj != null)
            {
                if (obj is TileController)
                {
                    // Tiles take a fifth of the damage, so 10 becomes 2.
                    obj.TakeDamage(Damage/5f, _direction);
                }
                else
                {
                    obj.TakeDamage(Damage, _direction);
                }

                // Trooper hits skip the effect burst and the trail change in HideBullet and
                // ShowBullet.
                if (obj is TrooperController)
                {
                    _currentEnemyIsHuman = true;
                }
                else
                {
                    _currentEnemyIsHuman = false;
                }
                _enemiesPenetrated++;
                // With a count of 3, the first two hits hide the bullet and the third despawns it;
                // a count of 0 or less despawns it on the first hit.
                if (_enemiesPenetrated < PenetrationCount)
                {
                    HideBullet();
                }
                else
                {
                    Despawn();
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        // Zero damage only, on the target if it still has one, whatever was exited.
        if (Target != null)
        {
            Target.TakeDamage(0, _direction);
        }
        ShowBullet();
    }

    public void HideBullet()
    {
        SpriteRenderer.enabled = false;
        if (!_currentEnemyIsHuman)
        {
            // Emits one particle per whole point of damage, so 7.9 gives 7.
            FxManager.EmitCount("bullet_explosion", transform.position, (int)Damage);
            Trail.enabled = false;
        }
    }

    public void ShowBullet()
    {
        SpriteRenderer.enabled = true;
        if (!_currentEnemyIsHuman)
        {
            FxManager.EmitCount("bullet_explosion", transform.position, (int)Damage);
            Trail.enabled = true;
        }
    }

}
