/*
 * Runs a level's enemy waves in order. Each wave starts once its DeltaTimeSinceLastWave has passed
 * with no wave running, is processed every frame until it is over, and counts toward the win
 * through its OnFinish event. The game is lost three seconds after lives reach zero, or won three
 * seconds after every wave has finished. Start resets the static counters, and GetCurrentIndex
 * hands out increasing numbers.
 */
using System;
using System.Collections.Generic;
using Valvalin;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class ScenarioController : MonoBehaviour 
{
    public static int CurrentLayerIndex = 0;

    public NewWaveTextController WaveTextController;
    public List<EnemyWave> Waves = new List<EnemyWave>();
    public Text WavesInfo;

    private EnemyWave _currentWave = null;
    private EnemyWave _nextWave = null;
    /// <summary>
    /// Stays -1 until the first wave starts; it may pass the last index, which the bound check in
    /// Update tolerates.
    /// </summary>
    private int _index = -1;

    /// <summary>
    /// Waiting time, reset when a wave starts and growing only while no wave is running.
    /// </summary>
    private float _sinceLastWaveTime = 0;

    private int _finishedWaves = 0;
    private bool _isFinished;

    private static Int32 _currentEnemy = 0;

    void Start()
    {
        _currentEnemy = 0;
        CurrentLayerIndex = 0;
        // With no waves the label reads WAVE 1/0, and Update schedules a win after three seconds
        // because zero finished waves already meet the count.
        WavesInfo.text = "WAVE 1/" + Waves.Count;


        if (Waves.Count > 0)
        {
            _currentWave = null;

            if (Waves.Count > 0)
            {
                _nextWave = Waves[0];
            }

        }
        _finishedWaves = 0;

        // Every wave is subscribed and initialised up front; OnDestroy undoes the subscriptions.
        foreach (EnemyWave enemyWave in Waves)
        {
            enemyWave.OnFinish += FinishWave;
            enemyWave.Init();
        }
    }

    void Update()
    {
        if (GameProcessManager.State != GameStates.PLAY)
        {
            return;
        }
        //Ждем пока завершится волна и кончится пауза
        if (_index == -1 || _currentWave.IsOver)
        {
            //Выводим сообщение о начале следующей волны
            if (_nextWave != null && _sinceLastWaveTime >= _nextWave.DeltaTimeSinceLastWave)
            {
                // The index advances only when the delay of _nextWave has passed; after the last
                // wave, _nextWave keeps pointing at it, so the index can move past the end without
                // changing _currentWave.
                _index++;
                if (_index < Waves.Count)
                {
                    WaveTextController.Show(_index + 1);
                    WavesInfo.text = "WAVE " + (_index + 1) + "/" + Waves.Count;
                    _currentWave = Waves[_index];
                    _sinceLastWaveTime = 0;
                }
                
                //После последней волны следующей нет
                if (_index < Waves.Count - 1)
                {
                    _nextWave = Waves[_index + 1];
                }
                
            }

          
            _sinceLastWaveTime += Time.deltaTime;
        }

        //Если волна есть и она не закончилась
        if (_currentWave != null && !_currentWave.IsOver)
        {
            _currentWave.Process();
        }

        //Concluding game
        if (GameProcessManager.Lifes <= 0 && !_isFinished)
        {
            // Invoke calls Lose by name after 3 s; _isFinished stops either ending from being
            // scheduled again, and losing is checked first.
            Invoke("Lose", 3f);
            _isFinished = true;
        }

        if (_finishedWaves >= Waves.Count && !_isFinished)
        {
            Invoke("Win", 3f);
            _isFinished = true;
        }

    }

    public void Win()
    {
        GameProcessManager.WinGame();
    }

    public void Lose()
    {
        GameProcessManager.LoseGame();
    }

    void OnDestroy()
    {

        foreach (EnemyWave enemyWave in Waves)
        {
            enemyWave.ClearGroupsEvents();
            enemyWave.OnFinish -= FinishWave;
        }
    }

    private void FinishWave()
    {
        _finishedWaves++;
        Debug.Log(_finishedWaves);
    }


    /// <summary>
    /// Increments first, so the first call after Start returns 1.
    /// </summary>
    public static Int32 GetCurrentIndex()
    {
        _currentEnemy++;
        return _currentEnemy;
    }

}
