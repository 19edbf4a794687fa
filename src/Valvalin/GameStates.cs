/*
 * Game phases, playing, paused or over, numbered 0 to 2.
 */
namespace Valvalin
{
    public enum GameStates
    {
        PLAY,
        PAUSED,
        GAMEOVER
    }
}
