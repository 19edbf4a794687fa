/*
 * Stats for one gun turret level, adjusted at runtime by ApplyUpgrades from saved upgrade states.
 * The level becomes available when its own upgrade is bought and also listed in
 * GameProcessManager.AllowedUpgrades. Each bought upgrade in Upgrades then raises the stats.
 */
using System;
using UnityEngine;
namespace Valvalin
{
    [Serializable]
    public class GunsTurretLevelInfo
    {
        [HideInInspector] public bool IsAvailable;

        public string UpgradeName;
        public string Name;
        public int BuyPrice;
        public int SellPrice;

        public float Firerate;
        public float Damage;
        public float Range;
        public int PenetrationCount = 1;
        public float SplashDamage;

        public GunsTurretUpgrade[] Upgrades;
        public GunTowerLevelContoller Body;

        /// <summary>
        /// Changes the fields in place, so calling it twice on the same instance applies the
        /// bonuses twice.
        /// </summary>
        public void ApplyUpgrades()
        {
            if (ProgressManager.GetUpgrade(UpgradeName) == UpgradeStates.Sold && GameProcessManager.AllowedUpgrades.Contains(UpgradeName))
            {
                IsAvailable = true;
            }
            foreach (var upgrade in Upgrades)
            {
                if (ProgressManager.GetUpgrade(upgrade.UpgradeName) == UpgradeStates.Sold)
                {
                    // Percent-style bonus: Damage 10 with upgrade.Damage 0.2 becomes 12. Each
                    // bought upgrade scales the already-raised value.
                    Damage += upgrade.Damage * Damage;
                    Firerate += upgrade.Firerate * Firerate;
                    Range += upgrade.Range * Range;
                    // Penetration and splash are flat additions, unlike the percentage stats
                    // above.
                    PenetrationCount += upgrade.Penetration;
                    SplashDamage += upgrade.Splash;
                }
            }
        }
    }
}
