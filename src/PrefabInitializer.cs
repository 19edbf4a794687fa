/*
 * In Awake, clears PrefabManager's enemy table and registers each inspector-listed prefab by enemy
 * type; a later duplicate type replaces an earlier one.
 */
using System.Collections.Generic;
using Valvalin;
using UnityEngine;

public class PrefabInitializer : MonoBehaviour
{
    public List<EnemyPrefabContainer> Prefabs = new List<EnemyPrefabContainer>();

    void Awake()
    {
        PrefabManager.ClearEnemies();

        foreach (var cont in Prefabs)
        {
            PrefabManager.AddEnemy(cont.Type, cont.Prefab);
        }
    }
}
