/*
 * Four sides of a border, numbered 0 to 3 in declared order.
 */
namespace Valvalin
{
    public enum BorderType
    {
        Top,
        Bottom,
        Left,
        Right
    }
}
