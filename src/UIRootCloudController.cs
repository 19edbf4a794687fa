/*
 * Hub for the three tower popups. Each Show method marks the hub active and opens one popup, and
 * Hide clears that flag, sets JustHidden, and asks every popup to hide.
 */
using UnityEngine;

public class UIRootCloudController : MonoBehaviour
{
	[HideInInspector]
	public static bool JustHidden = false;
	public bool IsActive = false;
	public UISimpleTowerCloudController SimpleTowerCloudController;
	public UIRoadTowerCloudController RoadTowerCloudController;
	public UIUpgradeCloudController UpgradeCloudController;

	public void ShowSimpleTowerCloud(TileController tileController)
	{
		IsActive = true;
		SimpleTowerCloudController.Show(tileController);
	}

	public void ShowRoadTowerCloud(TileController tileController)
	{
		IsActive = true;
		RoadTowerCloudController.Show(tileController);
	}

	public void ShowUpgradeTowerCloud(TowerBaseController turretController)
	{
		IsActive = true;
		UpgradeCloudController.Show(turretController);
	}

	public void Hide()
	{
		IsActive = false;
		JustHidden = true;
		// Each popup's Hide acts only if that popup is active, so hiding all three is harmless.
		RoadTowerCloudController.Hide();
		SimpleTowerCloudController.Hide();
		UpgradeCloudController.Hide();
	}
}
