/*
 * Level details panel. ShowPanelWithLevel copies the chosen button's title, description, image and
 * four tower caps into the panel and shows it with a back mask. LaunchLevel builds the match's
 * allowed-upgrade list from the four containers, keeping each upgrade whose number is at or under
 * its tower's cap. It then stores the caps in GameProcessManager and loads the level by name.
 */
using Valvalin;
using UnityEngine;
using UnityEngine.UI;

public class UILevelDescriptionController : MonoBehaviour
{
	private Animator _animator;
	private string _levelName;
	private UILevelButtonController _selectedLevelButtonController;

	public Text LevelTitle;
	public Text Description;
	public Image LevelImage;
	public UIBackMaskController BackMask;

	public UIMapTowerLevelsController MgLevelsLine;
	public UIMapTowerLevelsController CannonLevelsLine;
	public UIMapTowerLevelsController SniperLevelsLine;
	public UIMapTowerLevelsController FreezeLevelsLine;

	public TowerUpgradeContainer[] MgTowerUpgradeContainer;
	public TowerUpgradeContainer[] CannonTowerUpgradeContainer;
	public TowerUpgradeContainer[] SniperTowerUpgradeContainer;
	public TowerUpgradeContainer[] FreezeTowerUpgradeContainer;

	private void Awake()
	{
		_animator = GetComponent<Animator>();
	}

	public void ShowPanelWithLevel(UILevelButtonController levelButton)
	{
		// Each row lights as many toggles as the level's cap for that tower.
		MgLevelsLine.ApplyLevels(levelButton.MgLevel);
		CannonLevelsLine.ApplyLevels(levelButton.CannonLevel);
		SniperLevelsLine.ApplyLevels(levelButton.SniperLevel);
		FreezeLevelsLine.ApplyLevels(levelButton.FreezeLevel);

		_selectedLevelButtonController = levelButton;
		_levelName = levelButton.LevelName;
		LevelTitle.text = levelButton.LevelTitle;
		Description.text = levelButton.Description;
		LevelImage.sprite = levelButton.LevelImage;
		gameObject.SetActive(true);
		_animator.SetTrigger("Show");
		BackMask.Show();
	}

	/// <summary>
	/// Hide only starts the hide animation and masks out; the object stays active until Deactivate
	/// runs.
	/// </summary>
	public void Hide()
	{
		_animator.SetTrigger("Hide");
		BackMask.Hide();
	}

	public void LaunchLevel()
	{
		// _levelName is set only by ShowPanelWithLevel, so launching before any panel was shown
		// does nothing.
		if (_levelName != null)
		{ 
			// A fresh list on every launch, so upgrades from a previous level do not carry over.
			GameProcessManager.AllowedUpgrades = new System.Collections.Generic.List<string>();

			foreach (TowerUpgradeContainer upgradeButton in MgTowerUpgradeContainer)
			{
				// For example, with MgLevel 2 and container upgrade numbers 1, 2 and 3, only
				// numbers 1 and 2 are added.
				if (upgradeButton.UpgradeNumber <= _selectedLevelButtonController.MgLevel)
				{
					GameProcessManager.AllowedUpgrades.Add(upgradeButton.UpgradeName);
				}
			}

			foreach (TowerUpgradeContainer upgradeButton in CannonTowerUpgradeContainer)
			{
				if (upgradeButton.UpgradeNumber <= _selectedLevelButtonController.CannonLevel)
				{
					GameProcessManager.AllowedUpgrades.Add(upgradeButton.UpgradeName);
				}
			}

			foreach (TowerUpgradeContainer upgradeButton in SniperTowerUpgradeContainer)
			{
				if (upgradeButton.UpgradeNumber <= _selectedLevelButtonController.SniperLevel)
				{
					GameProcessManager.AllowedUpgrades.Add(upgradeButton.UpgradeName);
				}
			}

			foreach (TowerUpgradeContainer upgradeButton in FreezeTowerUpgradeContainer)
			{
				if (upgradeButton.UpgradeNumber <= _selectedLevelButtonController.FreezeLevel)
				{
					GameProcessManager.AllowedUpgrades.Add(upgradeButton.UpgradeName);
				}
			}

			GameProcessManager.MgMaxLevel = _selectedLevelButtonController.MgLevel;
			GameProcessManager.CannonMaxLevel = _selectedLevelButtonController.CannonLevel;
			GameProcessManager.SniperMaxLevel = _selectedLevelButtonController.SniperLevel;
			GameProcessManager.FreezeMaxLevel = _selectedLevelButtonController.FreezeLevel;

			// The list and caps are already written when the load starts.
			LevelManager.LoadCurrentPlayableLevel(_levelName);
		}
	}

	public void Deactivate()
	{
		gameObject.SetActive(false);
	}
}
