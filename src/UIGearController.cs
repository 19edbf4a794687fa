/*
 * Rotates a UI element about z to follow a slider value, mapping 0..1 onto 0..359 degrees.
 */
using UnityEngine;

public class UIGearController : MonoBehaviour
{
    private float _currentValue;
    private RectTransform _rectTransform;

    private void Start()
    {
        _rectTransform = GetComponent<RectTransform>();
        // A lerp factor of 1 jumps straight to the target, so the start pose needs no easing.
        float t = Mathf.Lerp(_rectTransform.rotation.eulerAngles.z, 359 * _currentValue, 1);
        _rectTransform.rotation = Quaternion.Euler(0, 0, t);
    }

    public void OnSliderChanged(float value)
    {
        _currentValue = value;
    }

    private void Update()
    {
        // Each frame the element covers 5% of the remaining angle gap, so it eases in smoothly.
        float t = Mathf.Lerp(_rectTransform.rotation.eulerAngles.z, 359 * _currentValue, 0.05f);
        _rectTransform.rotation = Quaternion.Euler(0, 0, t);
    }
}
