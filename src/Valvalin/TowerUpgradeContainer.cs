/*
 * Serializable pair linking an upgrade number to an upgrade name.
 */
using System;
namespace Valvalin
{
    [Serializable]
    public class TowerUpgradeContainer
    {
        public int UpgradeNumber;
        public string UpgradeName;
    }
}
