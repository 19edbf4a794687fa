/*
 * Sets the inner bar's x scale to value/maximum, e.g. 30/100 gives 0.3, and shows the bar only
 * strictly between 0 and 1.
 */
using UnityEngine;

public class HealthBarController : MonoBehaviour
{
    public GameObject HealthbarInner;

    public void SetValue(float value, float maximum)
    {
        gameObject.SetActive(value / maximum < 1f && value / maximum > 0);
        HealthbarInner.transform.localScale = new Vector3(value / maximum, 1, 1);
    }
}
