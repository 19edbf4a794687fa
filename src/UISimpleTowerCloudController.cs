/*
 * Popup for a buildable tile offering machine gun, cannon, sniper and freeze towers. Awake reads
 * each install price from the placer's prefabs, prints it, and locks any tower priced -1. The
 * other buttons are enabled only while their price fits GameProcessManager.Money, rechecked on
 * each money change and on Show. Show positions the popup over the chosen tile and highlights it,
 * and each place button builds its tower there for its price and closes every popup through
 * RootCloud.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISimpleTowerCloudController : MonoBehaviour
{
	private Animator _animator;
	private TileController _currentTile;
	/// <summary>
	/// Prices are read once in Awake, and -1 marks a locked tower.
	/// </summary>
	private int _machineGunInstallPrice;
	private int _cannonInstallPrice;
	private int _sniperInstallPrice;
	private int _freezeInstallPrice;
	private RectTransform _rectTransform;

	/// <summary>
	/// Captured in Awake before locked towers are given LockedButton.
	/// </summary>
	private Sprite MGButtonSprite;
	private Sprite CannonButtonSprite;
	private Sprite SniperButtonSprite;
	private Sprite FreezeButtonSprite;

	public Sprite LockedButton;
	public GameObject DisablePanel;
	public UIRootCloudController RootCloud;
	public TowerPlacingController TowerPlacingController;
	public GameObject CellSelector;
	public Button MachineGunButton;
	public Button CannonButton;
	public Button SniperButton;
	public Button FreezeButton;
	public Text MachinegunPriceText;
	public Text CannonPriceText;
	public Text SniperPriceText;
	public Text FreezePriceText;

	private void Awake()
	{
		_animator = GetComponent<Animator>();
		_rectTransform = GetComponent<RectTransform>();

		// Subscribed here and removed in OnDestroy. The event can fire while the popup is hidden,
		// which UpdateButtons filters out.
		GameProcessManager.OnMoneyChanged += UpdateButtons;

		// The price path runs from prefab to ObjectContainer.ChildController to the tower
		// controller; freeze uses FreezeTowerController instead of GunsTowerController. A missing
		// link throws here in Awake.
		_machineGunInstallPrice = TowerPlacingController.MachineGunTower.GetComponent<ObjectContainer>().ChildController.GetComponent<GunsTowerController>().InstallPrice;
		_cannonInstallPrice = TowerPlacingController.CannonTower.GetComponent<ObjectContainer>().ChildController.GetComponent<GunsTowerController>().InstallPrice;
		_sniperInstallPrice = TowerPlacingController.SniperTower.GetComponent<ObjectContainer>().ChildController.GetComponent<GunsTowerController>().InstallPrice;
		_freezeInstallPrice = TowerPlacingController.FreezeTower.GetComponent<ObjectContainer>().ChildController.GetComponent<FreezeTowerController>().InstallPrice;

		MachinegunPriceText.text = _machineGunInstallPrice.ToString();
		CannonPriceText.text = _cannonInstallPrice.ToString();
		SniperPriceText.text = _sniperInstallPrice.ToString();
		FreezePriceText.text = _freezeInstallPrice.ToString();

		MGButtonSprite = MachineGunButton.image.sprite;
		CannonButtonSprite = CannonButton.image.sprite;
		SniperButtonSprite = SniperButton.image.sprite;
		FreezeButtonSprite = FreezeButton.image.sprite;

		// A locked tower is disabled, shows the lock sprite and gets an empty price. UpdateButtons
		// skips -1 prices, so a locked button stays disabled.
		if (_machineGunInstallPrice == -1)
		{
			MachineGunButton.interactable = false;
			MachineGunButton.image.sprite = LockedButton;
			MachinegunPriceText.text = string.Empty;
		}

		if (_cannonInstallPrice == -1)
		{
			CannonButton.interactable = false;
			CannonButton.image.sprite = LockedButton;
			CannonPriceText.text = string.Empty;
		}

		if (_sniperInstallPrice == -1)
		{
			SniperButton.interactable = false;
			SniperButton.image.sprite = LockedButton;
			SniperPriceText.text = string.Empty;
		}

		if (_freezeInstallPrice == -1)
		{
			FreezeButton.interactable = false;
			FreezeButton.image.sprite = LockedButton;
			FreezePriceText.text = string.Empty;
		}
	}

	private void UpdateButtons()
	{
		// Does nothing while hidden; Show calls it directly so the buttons are current when
		// opened.
		if (gameObject.active)
		{
			if (_machineGunInstallPrice != -1)
			{
				// For example, price 100 with 99 money disables the button, and with 100 money
				// enables it.
				MachineGunButton.interactable = _machineGunInstallPrice <= GameProcessManager.Money;
			}

			if (_cannonInstallPrice != -1)
			{
				CannonButton.interactable = _cannonInstallPrice <= GameProcessManager.Money;
			}

			if (_sniperInstallPrice != -1)
			{
				SniperButton.interactable = _sniperInstallPrice <= GameProcessManager.Money;
			}

			if (_freezeInstallPrice != -1)
			{
				FreezeButton.interactable = _freezeInstallPrice <= GameProcessManager.Money;
			}
		}
	}

	public void PlaceMachineGunTower()
	{
		// Passes the price read in Awake along with the tile stored by Show.
		TowerPlacingController.PlaceTower(_currentTile, Valvalin.TowerType.MG, _machineGunInstallPrice);
		RootCloud.Hide();
	}

	public void PlaceCannonTower()
	{
		TowerPlacingController.PlaceTower(_currentTile, Valvalin.TowerType.Cannon, _cannonInstallPrice);
		RootCloud.Hide();
	}

	public void PlaceSniperTower()
	{
		TowerPlacingController.PlaceTower(_currentTile, Valvalin.TowerType.Sniper, _sniperInstallPrice);
		RootCloud.Hide();
	}

	public void PlaceFreezeTower()
	{
		TowerPlacingController.PlaceTower(_currentTile, Valvalin.TowerType.Freeze, _freezeInstallPrice);
		RootCloud.Hide();
	}

	public void Show(TileController tileController)
	{
		// Ignored while already visible, so the current tile is kept until Deactivate turns the
		// object off.
		if (!gameObject.active)
		{
			_currentTile = tileController;
			gameObject.SetActive(true);

			Vector3 tilePosition = GroundController.GetCloudPosition(tileController);

			// Converts screen pixels to a 1536-high reference canvas, for example y 384 on a
			// 768-high screen becomes 768.
			_rectTransform.anchoredPosition = Camera.main.WorldToScreenPoint(tilePosition) / Screen.height * 1536;
			CellSelector.SetActive(true);
			CellSelector.transform.position = tileController.transform.position;
			// Needed because money changes are ignored while the popup is hidden.
			UpdateButtons();
			_animator.SetTrigger("Show");
		}
	}

	public void Hide()
	{
		if (gameObject.active)
		{
			_currentTile = null;
			// Hide leaves the object active, so Deactivate must run before Show accepts a new
			// tile. Activate turns DisablePanel back on.
			_animator.SetTrigger("Hide");
			CellSelector.SetActive(false);
			DisablePanel.SetActive(false);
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
		// Detaches from the static event so it no longer calls into this destroyed component.
		GameProcessManager.OnMoneyChanged -= UpdateButtons;
	}
}
