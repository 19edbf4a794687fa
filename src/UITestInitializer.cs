/*
 * Debug setup run in Awake, with each step behind its own flag: it sets funds to InitFunds, wipes
 * all PlayerPrefs, and marks Level_01 completed, in that order.
 */
using Valvalin;
using UnityEngine;

public class UITestInitializer : MonoBehaviour
{
    public bool delete = false;
    public bool resetFunds = false;
    public bool complete1stLevel = false;
    public int InitFunds;

    private void Awake()
    {
        if (resetFunds)
        {
            ProgressManager.SetFunds(InitFunds);
        }

        if (delete)
        {
            PlayerPrefs.DeleteAll();
        }

        if (complete1stLevel)
        {
            ProgressManager.SetLevelState("Level_01", LevelStates.Completed);
        }
    }
}
