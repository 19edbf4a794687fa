// Small working replacement of the pooling add-on (PathologicalGames), written from its callers in
// src/: named pools that hand out free instances of a prefab or new clones, and take them back.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    /// <summary>
    /// The pools of the scene, by name; the scene builder adds them.
    /// </summary>
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    /// <summary>
    /// Instances of prefabs: spawned ones are active, despawned ones inactive and free for reuse.
    /// </summary>
    public class SpawnPool
    {
        private readonly Dictionary<Transform, Transform> _prefabOf = new Dictionary<Transform, Transform>();
        private readonly List<Transform> _free = new List<Transform>();

        public readonly List<Transform> Spawned = new List<Transform>();

        /// <summary>
        /// Places a free instance of the prefab, or a new clone, then activates it.
        /// </summary>
        public Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation)
        {
            _free.RemoveAll(instance => instance == null);
            var found = _free.Find(instance => _prefabOf[instance] == prefab);
            if (found == null)
            {
                found = Object.Instantiate(prefab.gameObject).transform;
                _prefabOf[found] = prefab;
            }
            _free.Remove(found);
            Spawned.Add(found);
            found.position = position;
            found.rotation = rotation;
            found.gameObject.SetActive(true);
            return found;
        }

        /// <summary>
        /// Deactivates a spawned instance and frees it; one not spawned is left alone.
        /// </summary>
        public void Despawn(Transform instance)
        {
            if (Spawned.Remove(instance))
            {
                instance.gameObject.SetActive(false);
                _free.Add(instance);
            }
        }

        public void Despawn(Transform instance, float seconds)
        {
            Player.Schedule(seconds, false, instance, () => Despawn(instance));
        }
    }
}
