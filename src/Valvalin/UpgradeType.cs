/*
 * Names 35 upgrades: five main energy steps, two each for main damage, range and fire rate, three
 * freeze and three portal levels each with two sub-upgrades, and three mine damage and three mine
 * range steps. With no explicit values, MainEnergy1 is 0 and PortalLevel3Damage1 is 34.
 */
namespace Valvalin
{
    public enum UpgradeType
    {
        MainEnergy1,
        MainEnergy2,
        MainEnergy3,
        MainEnergy4,
        MainEnergy5,
        MainDamage1,
        MainDamage2,
        MainRange1,
        MainRange2,
        MainFirerate1,
        MainFirerate2,
        FreezeLevel1,
        FreezeLevel1Range1,
        FreezeLevel1Power1,
        FreezeLevel2,
        FreezeLevel2Range1,
        FreezeLevel2Power1,
        FreezeLevel3,
        FreezeLevel3Range1,
        FreezeLevel3Power1,
        MineDamage1,
        MineDamage2,
        MineDamage3,
        MineRange1,
        MineRange2,
        MineRange3,
        PortalLevel1,
        PortalLevel1Quantity1,
        PortalLevel1Damage1,
        PortalLevel2,
        PortalLevel2Quantity1,
        PortalLevel2Damage1,
        PortalLevel3,
        PortalLevel3Quantity1,
        PortalLevel3Damage1
    }
}
