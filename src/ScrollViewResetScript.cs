/*
 * Scrolls the view back to the top each time this object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollViewResetScript : MonoBehaviour {
    public ScrollRect scrollView;

    void OnEnable()
    {
        scrollView.verticalNormalizedPosition = 1;
    }
}
