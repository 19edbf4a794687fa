/*
 * Info panel for a selected toggle. SetInfoToggle shows this panel, hides the upgrade info panel
 * found by name at Start, and fills the title and description from the toggle; Release hides it
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITurretInfoController : MonoBehaviour
{
    private UIToggleController _currentToggleController;
    private UIUpgradeInfoController _upgradeInfoController;
    public Text Title;
    public Text Description;

    private void Start()
    {
        // If no object named UpgradeInfo exists, Find returns null and GetComponent throws.
        _upgradeInfoController = GameObject.Find("UpgradeInfo").GetComponent<UIUpgradeInfoController>();
    }

    public void SetInfoToggle(UIToggleController uiToggleController)
    {
        gameObject.SetActive(true);

        // Only one of the two info panels is shown at a time.
        if (_upgradeInfoController != null)
        {
            _upgradeInfoController.Release();
        }

        _currentToggleController = uiToggleController;
        Title.text = _currentToggleController.Name;
        Description.text = _currentToggleController.Description;
    }

    internal void Release()
    {
        gameObject.SetActive(false);
    }
}
