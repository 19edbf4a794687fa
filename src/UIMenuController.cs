/*
 * Fires animator triggers by name from menu buttons, and at Start goes straight to the map when
 * LevelManager.LoadMap is set.
 */
using UnityEngine;

public class UIMenuController : MonoBehaviour
{
    private Animator _animator;

    public void PlayAnimation(string name)
    {
        _animator.SetTrigger(name);
    }

    private void Start()
    {
        _animator = GetComponent<Animator>();

        if (Valvalin.LevelManager.LoadMap)
        {
            _animator.SetTrigger("ShowMap");
        }
    }
}
