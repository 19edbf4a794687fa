/*
 * Shows a selector marker at a given position with a Click animation, and hides it again on
 * Deactivate.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class LockedTileSelectorController : MonoBehaviour
{
    private Animator _animator;

    void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    public void Activate(Vector3 position)
    {
        gameObject.transform.position = position;
        // Activation comes first because an object inactive since load runs Awake only when
        // activated, which sets _animator before SetTrigger.
        gameObject.SetActive(true);
        _animator.SetTrigger("Click");
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }
}
