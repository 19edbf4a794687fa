namespace Valvalin
{
    /// <summary>
    /// Ten enemy kinds, numbered 0 to 9; the trailing comma is allowed.
    /// </summary>
    public enum EnemyType
    {
        Trooper, HeavyTrooper, Jeep, Btr, LightTank, MediumTank, HeavyTank, SuperTank, Leviathan, SpiderRobot,

    }
}
