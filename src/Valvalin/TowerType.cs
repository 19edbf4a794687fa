/*
 * Six tower kinds, numbered 0 to 5 in declared order.
 */
namespace Valvalin
{
    public enum TowerType
    {
        MG, Cannon, Sniper, Freeze, Mine, Teleport
    }
}
