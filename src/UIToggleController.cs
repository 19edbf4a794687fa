/*
 * Holds a name and description for one toggle. When selected, it passes itself to the TurretInfo
 * panel found by name at Start; if no such object exists, selecting does nothing.
 */
using UnityEngine;

public class UIToggleController : MonoBehaviour
{
    public string Name;
    [Multiline]
    public string Description;
    private UITurretInfoController _infoController;

    private void Start()
    {
        GameObject info = GameObject.Find("TurretInfo");

        if (info != null)
        {
            _infoController = info.GetComponent<UITurretInfoController>();
        }
    }

    public void SetSelected()
    {
        if (_infoController != null)
        {
            _infoController.SetInfoToggle(this);
        }
    }
}
