/*
 * Flat damage and time amounts that a sold upgrade adds to a teleport drone level.
 */
using System;

namespace Valvalin
{
    [Serializable]
    public class TeleportTowerUpgrade
    {
        public string UpgradeName;
        public float Time;
        public float Damage;
    }
}
