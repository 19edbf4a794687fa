/*
 * Turn directions; Normal is the default value, 0.
 */
namespace Valvalin
{
    public enum TurnType
    {
        Normal,
        Left,
        Right
    }
}
