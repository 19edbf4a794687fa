/*
 * Seven kinds of map tile, numbered 0 to 6 in declared order.
 */
namespace Valvalin
{
    public enum TileType
    {
        Road,
        Distructive,
        DistructiveContainer,
        Simple,
        Locked,
        Unselectable,
        DistructiveLocked
    }
}
