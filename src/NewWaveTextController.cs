using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows "WAVE n"; Deactivate hides it again.
/// </summary>
public class NewWaveTextController : MonoBehaviour
{
    public Animator animator;
    public Text text;

    public void Show(int num)
    {
        text.text = "WAVE " + num;
        gameObject.SetActive(true);
        animator.SetTrigger("Show");
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }
}
