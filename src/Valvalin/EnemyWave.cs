/*
 * Runs a timed set of enemy groups. Init subscribes to each group's finish event. Each Process
 * call starts the groups whose StartTime the wave clock has reached and advances those started and
 * not yet ended. OnFinish is raised once when every group has finished. ClearGroupsEvents removes
 * the subscriptions from the groups and their enemies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Valvalin
{
    [Serializable]
    public class EnemyWave
    {
        public delegate void FinishEventHandler();

        public event FinishEventHandler OnFinish;

        public float DeltaTimeSinceLastWave = 1;        //Дельта времени с начала предыдущей волны
        public List<EnemyGroup> EnemyGroups = new List<EnemyGroup>();       //Отдельные группы противников

        private float _currentTime;

        private int _finishedGroups;

        [HideInInspector]
        public bool IsOver;

        public void Init()
        {
            _finishedGroups = 0;
            foreach (var group in EnemyGroups)
            {
                group.OnFinish += FinishGroup;
            }
        }

        public void Process()
        {
            foreach (var group in EnemyGroups)
            {
                if (!group.IsStarted && group.StartTime <= _currentTime)
                {
                    group.Start();
                }
                if (!group.IsEnded && group.IsStarted)
                {
                    group.Process();
                }
                // The finish check runs inside the loop, so an empty EnemyGroups list never sets
                // IsOver.
                if (_finishedGroups >= EnemyGroups.Count && !IsOver)
                {
                    IsOver = true;
                    if (OnFinish != null)
                    {
                        OnFinish.Invoke();
                    }
                }
            }

            // The clock advances after processing, so a group with StartTime 0 starts on the first
            // call.
            _currentTime += Time.deltaTime;
        }

        private void FinishGroup()
        {
            _finishedGroups++;
        }

        public void ClearGroupsEvents()
        {
            foreach (var group in EnemyGroups)
            {
                group.ClearEnemiesEvents();
                group.OnFinish -= FinishGroup;
            }
        }
    }
}
