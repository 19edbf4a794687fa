/*
 * Sends one batch of identical enemies along one path. After Start, each Process call can launch
 * the next enemy when its Delta slot arrives, and deaths are counted through OnDie. Once the count
 * reaches Count, OnFinish is raised once. Spawned enemies are kept in a set so ClearEnemiesEvents
 * can remove the handlers later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Valvalin
{
    [Serializable]
    public class EnemyGroup
    {
        public delegate void FinishEventHandler();

        public event FinishEventHandler OnFinish;

        public float StartTime;
        public PathController Path;
        public EnemyType Type;
        public int Count;

        [HideInInspector]
        public bool IsStarted;

        public bool IsEnded;
        public float Delta = 0.2f;         // Задержка между запусками

        private float _pathLength;
        private float _currentTime;
        private int _enemyLaunched;
        private int _enemyDied;

        private readonly HashSet<EnemyBaseController> _enemies = new HashSet<EnemyBaseController>(); 

        public void Start()
        {
            IsStarted = true;
            IsEnded = false;
            _currentTime = 0;
        }

        public void Process()
        {
            //Дублируем группу врагов через Delta секунд
            if (_enemyLaunched < Count && (_currentTime - (_enemyLaunched - 1)*Delta >= Delta))
            {
                _enemyLaunched++;
                // The start time passed on is how far the clock ran past the slot. With Delta 0.2
                // and the second enemy launched at 0.23, it gets 0.03.
                var enemy = PrefabManager.CreateEnemy(Type, Path, _currentTime - (_enemyLaunched - 1) * Delta);
                ScenarioController.CurrentLayerIndex = enemy.SetSpritesOrder(ScenarioController.CurrentLayerIndex);
                enemy.OnDie += EnemyDie;
                _enemies.Add(enemy);
            }

            _currentTime += Time.deltaTime;

            if (_enemyDied >= Count && !IsEnded)
            {
                IsEnded = true;
                if (OnFinish != null)
                {
                    OnFinish.Invoke();
                }
            }
        }

        /// <summary>
        /// Unsubscribes after counting once, so the same instance is not counted again.
        /// </summary>
        public void EnemyDie(EnemyBaseController enemy)
        {
            _enemyDied++;
            enemy.OnDie -= this.EnemyDie;
        }

        public void ClearEnemiesEvents()
        {
            foreach (var enemy in _enemies)
            {
                enemy.OnDie -= EnemyDie;
            }

            _enemies.Clear();  
        }
    }
}
