/*
 * Shows a random tip (the int Random.Range excludes its upper bound), then asynchronously loads
 * the scene named in LevelManager.CurrentLevel.
 */
using Valvalin;
using UnityEngine;
using UnityEngine.UI;

public class LoadingSceneController : MonoBehaviour
{
    public string[] Tips;
    public Text TipText;

    void Start()
    {
        int index = Random.Range(0, Tips.Length);
        TipText.text = Tips[index];

        Application.LoadLevelAsync(LevelManager.CurrentLevel);
    }
}
