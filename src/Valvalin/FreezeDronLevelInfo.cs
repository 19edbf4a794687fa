/*
 * Holds one freeze tower level's serialized stats and adjusts them from purchased upgrades.
 */
using System;
using UnityEngine;

namespace Valvalin
{
	[Serializable]
	public class FreezeDronLevelInfo
	{
		[HideInInspector] public bool IsAvailable;

		public string UpgradeName;
		public string Name;
		public int BuyPrice;
		public int SellPrice;
		public float FrostFactor;
		public float Range;
		public FreezeTowerUpgrade[] Upgrades;
		public TowerLevelController Body;

		public void ApplyUpgrades()
		{
			if (ProgressManager.GetUpgrade(UpgradeName) == UpgradeStates.Sold)
			{
				if (GameProcessManager.AllowedUpgrades.Contains(UpgradeName))
					IsAvailable = true;
			}
			foreach (var upgrade in Upgrades)
			{
				if (ProgressManager.GetUpgrade(upgrade.UpgradeName) == UpgradeStates.Sold)
				{
					// Each sold upgrade scales a value by a fraction: FrostFactor 0.5 with upgrade
					// 0.2 becomes 0.4, and Range 2 with 0.25 becomes 2.5. Repeated calls compound.
					FrostFactor -= upgrade.FrostFactor * FrostFactor;
					Range += upgrade.Range * Range;
				}
			}
		}
	}
}
