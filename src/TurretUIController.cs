/*
 * Opens the upgrade menu for a tower when its sprite is clicked, using a press-then-release check
 * on the same object. Clicks are ignored while the camera is dragging or while the cloud is active
 * or was just hidden.
 */
using UnityEngine;

public class TurretUIController : MonoBehaviour
{
    private UIRootCloudController _cloud;
    private bool _pressed;

    public TowerBaseController TurretController;

    private void Start()
    {
        _cloud = GameUIController.RootCloud;
    }

    private void OnMouseDown()
    {
        _pressed = true;
    }

    private void OnMouseExit()
    {
        _pressed = false;
    }

    private void OnMouseUp()
    {
        if (!_pressed || Camera.main.GetComponent<CameraController>()._isDragging)
            return;

        _pressed = false;

        if (_cloud != null && !UIRootCloudController.JustHidden && !_cloud.IsActive)
        {
            _cloud.ShowUpgradeTowerCloud(TurretController);
        }
    }
}
