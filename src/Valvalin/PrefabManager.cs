/*
 * Static table of enemy prefabs by type, filled by PrefabInitializer, plus a factory that spawns
 * enemies from the Enemies pool onto a path.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

namespace Valvalin
{
    public static class PrefabManager
    {
        public static Dictionary<EnemyType, GameObject> Enemies = new Dictionary<EnemyType, GameObject>();

        public static void AddEnemy(EnemyType type, GameObject prefab)
        {
            if (!Enemies.ContainsKey(type))
            {
                Enemies.Add(type, prefab);
            }
            else
            {
                Enemies[type] = prefab;
            }
        }

        /// <summary>
        /// Spawns at the path's start point and gives the enemy the path. It sets both distance
        /// counters to the full path length, then respawns the enemy at startTime before placing
        /// and orienting it. An unregistered type throws from the dictionary.
        /// </summary>
        public static EnemyBaseController CreateEnemy(EnemyType type, PathController path, float startTime)
        {
            var instance = PoolManager.Pools["Enemies"].Spawn(Enemies[type].transform, path.GetStartPoint().Point, Quaternion.identity);
            var container = instance.GetComponent<EnemyContainer>();
            var enemy = container.EnemyBaseController;
            enemy.SetPath(path.Positions);

            enemy.DistanceToBaseNominal = path.Length;
            enemy.DistanceToBaseReal = path.Length;

            enemy.Respawn(startTime);
            enemy.SetStartOrientationAndPosition(startTime);

            return enemy;
        }

        public static void ClearEnemies()
        {
            Enemies.Clear();
        }
    }
}
