/*
 * A popup next to the selected tower offering upgrade and sell. Show binds a tower, fills its
 * labels, places the popup over the tower's tile and shows its range through TurretSelector. Money
 * changes and upgrades refresh the labels through ReadTowerState. Hide or the tower's destruction
 * unsubscribes and unbinds it. Deactivate and Activate toggle the object and the DisablePanel
 * separately.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIUpgradeCloudController : MonoBehaviour
{
	public GameObject DisablePanel;
	public UIRootCloudController RootCloud;
	public TowerPlacingController TowerPlacingController;
	public UITurretSelector TurretSelector;

	public Button UpgradeButton;
	public Button SellButton;
	public Text UpgradeButtonText;
	public Text SellButtonText;

	private Animator _animator;
	private RectTransform _rectTransform;

	private void Start()
	{
		_animator = GetComponent<Animator>();
		_rectTransform = GetComponent<RectTransform>();
		// Keeps the upgrade button's affordability current while the popup is open; OnDestroy
		// removes this subscription.
		GameProcessManager.OnMoneyChanged += ReadTowerState;
	}

	private TowerBaseController _currentTower;

	public void Show(TowerBaseController tower)
	{
		// While already active it ignores new towers, so Hide must run first.
		if (!gameObject.active)
		{
			_currentTower = tower;
			ReadTowerState();
			_currentTower.OnDronDestroy += OnTowerDestroy;
			gameObject.SetActive(true);
			Vector3 position = GroundController.GetCloudPosition(tower.CurrentTileController);
			// Divides screen pixels by the screen height and multiplies by 1536. On a
			// 768-pixel-high screen, the point (400,300) becomes (800,600).
			_rectTransform.anchoredPosition = Camera.main.WorldToScreenPoint(position) / Screen.height * 1536f;
			TurretSelector.PlaceAndShow(tower.transform.position, tower.Range);
			_animator.SetTrigger("Show");
		}
	}

	private void ReadTowerState()
	{
		if (_currentTower != null)
		{
			int? nextLevelPrice = _currentTower.NextLevelPrice;
			// A price of -1 shows LOCKED, no price shows MAX, and any other price shows "$price"
			// enabled only when affordable: 150 against Money 120 is disabled.
			if (nextLevelPrice.HasValue && nextLevelPrice.Value == -1)
			{
				UpgradeButton.interactable = false;
				UpgradeButtonText.text = "LOCKED";
			}
			else if (!_currentTower.NextLevelPrice.HasValue)
			{
				UpgradeButton.interactable = false;
				UpgradeButtonText.text = "MAX";
			}
			else
			{
				UpgradeButton.interactable = (_currentTower.NextLevelPrice.HasValue && _currentTower.NextLevelPrice.Value <= GameProcessManager.Money);
				UpgradeButtonText.text = "$" + _currentTower.NextLevelPrice;
			}
			SellButtonText.text = _currentTower.SellPrice.ToString();
		}
	}

	public void Hide()
	{
		if (gameObject.active)
		{
			// Only the animation starts here; the object stays active until Deactivate.
			_animator.SetTrigger("Hide");
			TurretSelector.Hide();
			DisablePanel.SetActive(false);
			if (_currentTower != null)
			{
				_currentTower.OnDronDestroy -= OnTowerDestroy;
			}
			_currentTower = null;
		}
	}

	private void OnTowerDestroy()
	{
		// The guard keeps a second notification, or one after Hide, from hiding the root again.
		if (_currentTower != null)
		{
			_currentTower.OnDronDestroy -= OnTowerDestroy;
			_currentTower = null;
			RootCloud.Hide();
		}
	}

	public void Upgrade()
	{
		if (_currentTower != null)
		{
			// Money is not checked here; the button's interactable state decides when this runs.
			_currentTower.LevelUp();
			ReadTowerState();
			// Redraws the range indicator because leveling up may change Range.
			TurretSelector.PlaceAndShow(_currentTower.transform.position, _currentTower.Range);
		}
	}

	public void Sell()
	{
		if (_currentTower != null)
		{
			_currentTower.Sell();
			RootCloud.Hide();
		}
	}

	public void Deactivate()
	{
		gameObject.SetActive(false);
	}

	public void Activate()
	{
		DisablePanel.SetActive(true);
	}

	private void OnDestroy()
	{
		GameProcessManager.OnMoneyChanged -= ReadTowerState;
	}
}
