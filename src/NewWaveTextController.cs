/*
 * Shows a wave banner such as WAVE 3 by activating the object and firing its Show trigger;
 * Deactivate hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewWaveTextController : MonoBehaviour
{
    public Animator animator;
    public Text text;

    public void Show(int number)
    {
        text.text = "WAVE " + number;
        gameObject.SetActive(true);
        animator.SetTrigger("Show");
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }
}
