/*
 * Turns its object off at Start so it begins hidden.
 */
using UnityEngine;

public class UITreePanelOnStartDisabler : MonoBehaviour
{
    private void Start()
    {
        gameObject.SetActive(false);
    }
}
