/*
 * Serializable pair linking an enemy type to the prefab used for it.
 */
using System;
using UnityEngine;

namespace Valvalin
{
    [Serializable]
    public class EnemyPrefabContainer
    {
        public EnemyType Type;
        public GameObject Prefab;
    }
}
