/*
 * Animated overlay panel: Show activates it and fires the Show trigger, Hide only fires Hide, and
 * Deactivate turns it off and re-enables camera input.
 */
using UnityEngine;

public class UIBackMaskController : MonoBehaviour
{
    private Animator _animator;

    void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        _animator.SetTrigger("Show");
    }

    public void Hide()
    {
        _animator.SetTrigger("Hide");
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
        CameraController.StaticEnableInput();
    }
}
