/*
 * Lets PrefabManager.CreateEnemy find the enemy controller on a spawned pool instance.
 */
using UnityEngine;

public class EnemyContainer : MonoBehaviour
{
    public EnemyBaseController EnemyBaseController;
}
