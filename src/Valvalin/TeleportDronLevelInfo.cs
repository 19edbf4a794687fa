/*
 * Holds one teleport drone level's settings; ApplyUpgrades unlocks the level and adds the bonuses
 * from sold upgrades.
 */
using System;

namespace Valvalin
{

    [Serializable]
    public class TeleportDronLevelInfo
    {
        public string Name;
		public float Damage;
		public float WorkTime;
        public TeleportTowerUpgrade[] Upgrades;
	    public TowerLevelController Body;
        public string UpgradeName;
        public bool IsAvailable;

        public void ApplyUpgrades()
        {
            // Only ever sets IsAvailable to true, never back to false.
            if (ProgressManager.GetUpgrade(UpgradeName) == UpgradeStates.Sold)
            {
                IsAvailable = true;
            }
            // Bonuses add flat amounts: WorkTime 3 with sold upgrades of 1 and 0.5 becomes 4.5,
            // and each call adds them again.
            foreach (TeleportTowerUpgrade teleportTowerUpgrade in Upgrades)
            {
                if (ProgressManager.GetUpgrade(teleportTowerUpgrade.UpgradeName) == UpgradeStates.Sold)
                {
                    Damage += teleportTowerUpgrade.Damage;
                    WorkTime += teleportTowerUpgrade.Time;
                }
            }
        }
    }

}
