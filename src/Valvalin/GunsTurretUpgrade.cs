/*
 * Upgrade bonuses: damage, fire rate and range are fractions of the stat, while penetration and
 * splash are flat.
 */
using System;
namespace Valvalin
{
    [Serializable]
    public class GunsTurretUpgrade
    {
        public string UpgradeName;
        public float Damage;
        public float Firerate;
        public float Range;
        public int Penetration;
        public float Splash;
    }
}
