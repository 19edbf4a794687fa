using System;
using Valvalin;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a paged tutorial overlay. On Start it hides itself if the current level is Completed.
/// Otherwise it pauses the game, disables camera input and plays the show animation with every
/// group's animation frozen. NextStep and PrevStep change _currentIndex, reset all group animators
/// and refresh the buttons. Update then slides the horizontal scroll toward that page. Disable
/// re-enables camera input.
/// </summary>
public class UITutorialController : MonoBehaviour
{
    public GameStateController StateController;
	public Animator TutorialAnimator;

    public UnityEngine.UI.Button PrevButton;
    public UnityEngine.UI.Button NextButton;
    public UnityEngine.UI.Button FinishButton;

    public ScrollRect TutorialScrollRect;

    public UITutorialGroupController[] TutorialGroupControllers;

    private void Start()
    {
        // The normalized distance between pages: with 4 groups it is 1/3, so page 2 sits at about
        // 0.667.
        _delta = 1f / (TutorialGroupControllers.Length - 1);
        
        UpdateButtons();

        TutorialScrollRect.horizontalNormalizedPosition = 0f;
        // The ScrollRect is disabled, so only Update can move the pages, not user drags.
        TutorialScrollRect.enabled = false;

        if (ProgressManager.GetLevelState(LevelManager.CurrentLevel) == LevelStates.Completed)
        {
            gameObject.SetActive(false);
        }
        else
        {
            StateController.PauseGame();
            TutorialAnimator.SetTrigger("Show");
            foreach (UITutorialGroupController tutorialGroupController in TutorialGroupControllers)
            {
                // The groups stay frozen (speed 0) until StartAnimations is called.
                tutorialGroupController.StopAnimations();
            }
            CameraController.StaticDisableInput();
        }
    }

    private int _currentIndex = 0;
    private Single _delta;

    private void Update()
    {
        // The scroll moves at most 0.01 per frame, so it eases to the target. From 0 to 0.333 it
        // takes about 34 frames, and the time depends on the frame rate.
        TutorialScrollRect.horizontalNormalizedPosition = Mathf.MoveTowards(TutorialScrollRect.horizontalNormalizedPosition,
            _currentIndex * _delta, 0.01f);
    }

    private void UpdateButtons()
    {
        // On the last page Finish replaces Next. On the first page Prev is hidden.
        if (_currentIndex == TutorialGroupControllers.Length - 1)
        {
            FinishButton.gameObject.SetActive(true);
            NextButton.gameObject.SetActive(false);
        }
        else
        {
            NextButton.gameObject.SetActive(true);
            FinishButton.gameObject.SetActive(false);
        }
        if (_currentIndex == 0)
        {
            PrevButton.gameObject.SetActive(false);
        }
        else
        {
            PrevButton.gameObject.SetActive(true);
        }
    }

    public void StartAnimations()
    {
        foreach (UITutorialGroupController tutorialGroupController in TutorialGroupControllers)
        {
            tutorialGroupController.StartAnimations();
        }
    }

    public void NextStep()
    {
        // The index is clamped: calls past either end change nothing.
        if (_currentIndex < TutorialGroupControllers.Length - 1)
        {
            _currentIndex++;
            foreach (UITutorialGroupController tutorialGroupController in TutorialGroupControllers)
            {
                // Every group is reset, not only the ones entering or leaving view.
                tutorialGroupController.Reset();    
            }
            UpdateButtons();
        }
    }

    public void PrevStep()
    {
        if (_currentIndex > 0)
        {
            _currentIndex--;
            foreach (UITutorialGroupController tutorialGroupController in TutorialGroupControllers)
            {
                tutorialGroupController.Reset();    
            }
            UpdateButtons();
        }
    }

    public void Hide()
    {
        TutorialAnimator.SetTrigger("Hide");
    }

    public void Disable()
    {
        gameObject.SetActive(false);
        CameraController.StaticEnableInput();
        StateController.PauseGame();
    }
}
