/*
 * Base for damageable objects: alive and teleporting flags plus an abstract damage call taking a
 * hit direction.
 */
using UnityEngine;

public abstract class DistructableObject : MonoBehaviour
{
    [HideInInspector]
    public bool IsAlive = true;

    [HideInInspector]
    public bool IsTeleporting;

    public abstract void TakeDamage(float damage, Vector3 direction);

}
