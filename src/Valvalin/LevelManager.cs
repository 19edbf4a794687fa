using UnityEngine;

namespace Valvalin
{
    /// <summary>
    /// Tracks which scene to load; all loads pass through "LoadingScene".
    /// </summary>
    public static class LevelManager
    {
        /// <summary>
        /// Name of level object which will be loaded
        /// </summary>
        public static string CurrentLevel;
        /// <summary>
        /// Name of level 
        /// </summary>
        public static string BaseLevelName = "Game";

        /// <summary>
        /// Here level map will be loaded
        /// </summary>
        public static bool LoadMap = false;

        /// <summary>
        /// Loads level map to menu
        /// </summary>
        /// <param name="name"></param>
        public static void LoadMenuLevel(string name)
        {
            // Unfreezes time so the loading scene is not stuck at a zero scale.
            Time.timeScale = 1;
            CurrentLevel = name;
            Application.LoadLevel("LoadingScene");
        }

        /// <summary>
        /// Load level map to game
        /// </summary>
        /// <param name="name"></param>
        public static void LoadCurrentPlayableLevel(string name)
        {
            Time.timeScale = 1;
            CurrentLevel = name;
            Application.LoadLevel("LoadingScene");
        }

        /// <summary>
        /// Reset level map
        /// </summary>
        public static void ResetLevel()
        {
            // Reloads the stored level through the loading scene.
            LoadCurrentPlayableLevel(CurrentLevel);
        }
    }
}
