/*
 * Stores player progress in PlayerPrefs: bought upgrade states, global funds, and each level's
 * state and star score. Keys are a prefix (upgrade, level or level_score) plus the name. Setters
 * save immediately, and AddFunds and SpentFunds also raise OnFundsChange. IsAds returns false, so
 * ad code that checks it takes the no-ad branch; DisableAds only raises OnAdsDisable.
 */
using System;
using Valvalin;
using UnityEngine;

namespace Valvalin
{
    public static class ProgressManager
    {
        #region Delegates

        public delegate void OnFundsChangedHandler();
        public static event OnFundsChangedHandler OnFundsChange;

        public static event Action OnAdsDisable;

        #endregion

        #region Public functions

        public static bool IsAds
        {
            get { return false; }
        }

        public static void DisableAds()
        {
            if (OnAdsDisable != null)
            {
                OnAdsDisable();
            }
        }

        public static void Init()
        {
        }

        #endregion

        public static UpgradeStates GetUpgrade(string upgrade)
        {
            // Missing keys read as 0, so an upgrade that was never stored yields the enum value 0.
            var name = "upgrade" + upgrade;
            int state = PlayerPrefs.GetInt(name, 0);
            return (UpgradeStates)state;
        }
        public static void SetUpgrade(string upgrade, UpgradeStates state)
        {
            var name = "upgrade" + upgrade;
            PlayerPrefs.SetInt(name, (int)state);
            PlayerPrefs.Save();
        }
        public static void SetFunds(int value)
        {
            PlayerPrefs.SetInt("funds", value);
            PlayerPrefs.Save();
        }
        public static int GetFunds()
        {
            return PlayerPrefs.GetInt("funds", 0);
        }

        public static void AddFunds(int value)
        {
            int funds = PlayerPrefs.GetInt("funds", 0);

            funds += value;

            PlayerPrefs.SetInt("funds", funds);

            PlayerPrefs.Save();

            if (OnFundsChange != null)
                OnFundsChange();
        }

        public static void SpentFunds(int value)
        {
            int funds = PlayerPrefs.GetInt("funds", 0);
            // A spend larger than the balance is skipped with no event; e.g. funds 50 and value 80
            // leaves 50.
            if (funds >= value)
            {
                PlayerPrefs.SetInt("funds", funds - value);

                // The event fires before Save, but handlers already read the new balance, because
                // SetInt has already run.
                if (OnFundsChange != null)
                    OnFundsChange();

                PlayerPrefs.Save();
            }
        }

        public static LevelStates GetLevelState(string levelName)
        {
            // The prefixes differ, so for a level named 3 the keys are level3 and level_score3.
            var name = "level" + levelName;
            int state = PlayerPrefs.GetInt(name, 0);

            return (LevelStates) state;
        }

        public static int GetLevelScore(string levelName)
        {
            var name = "level_score" + levelName;
            return PlayerPrefs.GetInt(name, 0);
        }

        public static void SetLevelState(string levelName, LevelStates levelState)
        {
            var name = "level" + levelName;
            PlayerPrefs.SetInt(name, (int) levelState);
            PlayerPrefs.Save();
        }

        public static void SetLevelScore(string levelName, int stars)
        {
            var name = "level_score" + levelName;
            PlayerPrefs.SetInt(name, stars);
            PlayerPrefs.Save();
        }
    }
}
