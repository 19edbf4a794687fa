/*
 * Contract for an IDron: activate it, and report whether it can be placed.
 */
namespace Valvalin
{
    public interface IDron
    {
        void ActivateDron();
        bool AbleToBePlaced();
    }
}
