/*
 * Pushes this level's inspector settings into GameProcessManager in Awake, so they are in place
 * before other scripts' Start methods read them.
 */
using Valvalin;
using UnityEngine;
using UnityEngine.UI;

public class LevelSettingsInitializer : MonoBehaviour
{
    public Vector2 TopAnchor;
    public Vector2 BottomAnchor;
    public Vector2 LeftAnchor;
    public Vector2 RightAnchor;

    public int StartFunds = 100;
    public int StartLifes = 10;
    public int LevelCompleteReward = 100;

    private void Awake ()
    {
        GameProcessManager.SetMoney(StartFunds);
        GameProcessManager.SetLifes(StartLifes);

        GameProcessManager.TopAnchor = TopAnchor;
        GameProcessManager.BottomAnchor = BottomAnchor;
        GameProcessManager.LeftAnchor = LeftAnchor;
        GameProcessManager.RightAnchor = RightAnchor;

        GameProcessManager.Lifes = StartLifes;
        GameProcessManager.Money = StartFunds;
        GameProcessManager.LevelCompleteReward = LevelCompleteReward;
        // Both bonus rewards are a fifth of the completion reward using integer division: 100
        // gives 20 each, and 12 gives 2.
        GameProcessManager.LevelHalfHealthReward = LevelCompleteReward / 5;
        GameProcessManager.LevelFullHealthReward = LevelCompleteReward / 5;
    }
}
