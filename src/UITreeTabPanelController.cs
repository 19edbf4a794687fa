/*
 * Shows or hides its object to match the bool passed to ChangeState.
 */
using UnityEngine;

public class UITreeTabPanelController : MonoBehaviour
{
    public void ChangeState(bool state)
    {
        gameObject.SetActive(state);
    }
}
