/*
 * Wraps an optional Animator for one tutorial page. Start and Reset fire the "Reset" trigger. Stop
 * and Start freeze or resume playback through the animator's speed. With no animator assigned,
 * every call does nothing.
 */
using UnityEngine;

public class UITutorialGroupController : MonoBehaviour
{
    public Animator GroupAnimator;

    public void Start()
    {
        if (GroupAnimator != null)
        {
            GroupAnimator.SetTrigger("Reset");
        }
    }

    public void Reset()
    {
        if (GroupAnimator != null)
        {
            GroupAnimator.SetTrigger("Reset");
        }
    }

    public void StopAnimations()
    {
        if (GroupAnimator != null)
        {
            GroupAnimator.speed = 0;
        }
    }

    public void StartAnimations()
    {
        if (GroupAnimator != null)
        {
            GroupAnimator.speed = 1;
        }
    }
}
