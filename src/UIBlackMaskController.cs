/*
 * Fires a Hide animation trigger on Start; Disable deactivates the object.
 */
using UnityEngine;

public class UIBlackMaskController : MonoBehaviour
{
    private Animator _animator;

    // Use this for initialization
    void Start()
    {
        _animator = GetComponent<Animator>();
        _animator.SetTrigger("Hide");
    }

    public void Disable()
    {
        gameObject.SetActive(false);
    }
}
