/*
 * Level progress; UITutorialController hides the tutorial on Completed levels.
 */
namespace Valvalin
{
    public enum LevelStates { Closed, Opened, Completed }
}
