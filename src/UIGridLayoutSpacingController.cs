/*
 * Component whose only member, an empty Awake, does nothing at runtime.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGridLayoutSpacingController : MonoBehaviour
{
    private void Awake()
    {
    }
}
