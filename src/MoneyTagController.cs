/*
 * Pooled floating reward label: Show writes text such as +$25 and fires the Show animation
 * trigger, and Despawn returns the object to the MoneyTags pool.
 */
using PathologicalGames;
using UnityEngine;

public class MoneyTagController : MonoBehaviour
{
    private Animator _animator;

    public TextMesh Text;

    void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    public void Show(int reward)
    {
        Text.text = "+$" + reward;
        _animator.SetTrigger("Show");
    }

    public void Despawn()
    {
        PoolManager.Pools["MoneyTags"].Despawn(gameObject.transform);
    }

}
