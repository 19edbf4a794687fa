/*
 * Popup for a road tile offering mine and teleport towers. Show places it over the tile and marks
 * the tile. Each button places a tower on the stored tile and closes every popup through
 * RootCloud, and Hide plays the hide animation. Button availability comes from the placer's
 * readiness flags, checked each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRoadTowerCloudController : MonoBehaviour
{
	private Animator _animator;
	private TileController _currentTile;
	private RectTransform _rectTransform;

	public Sprite LockedButton;
	public GameObject DisablePanel;
	public UIRootCloudController RootCloud;
	public TowerPlacingController TowerPlacingController;
	public GameObject CellSelector;
	public Button MineButton;
	public Button TeleportButton;

	private void Awake()
	{
		_animator = GetComponent<Animator>();
		_rectTransform = GetComponent<RectTransform>();
	}

	private void Update()
	{
		if (gameObject.active)
		{
			// Readiness is polled every frame, as there is no event for it.
			MineButton.interactable = TowerPlacingController.MineIsReady;
			TeleportButton.interactable = TowerPlacingController.TeleportIsReady;
		}
	}

	public void PlaceMineTower()
	{
		// Road towers are placed with a price of 0.
		TowerPlacingController.PlaceTower(_currentTile, Valvalin.TowerType.Mine, 0);
		RootCloud.Hide();
	}

	public void PlaceTeleportTower()
	{
		TowerPlacingController.PlaceTower(_currentTile, Valvalin.TowerType.Teleport, 0);
		RootCloud.Hide();
	}

	public void Show(TileController tileController)
	{
		// Ignored while already visible, so another tile cannot replace the current one until
		// Deactivate turns the object off.
		if (!gameObject.active)
		{
			_currentTile = tileController;
			gameObject.SetActive(true);

			Vector3 tilePosition = GroundController.GetCloudPosition(tileController);
			// Converts screen pixels to a 1536-high reference canvas. For example, a point at y
			// 384 on a 768-high screen becomes 768.
			_rectTransform.anchoredPosition = Camera.main.WorldToScreenPoint(tilePosition) / Screen.height * 1536;
			CellSelector.SetActive(true);
			CellSelector.transform.position = tileController.transform.position;
			_animator.SetTrigger("Show");
		}
	}

	public void Hide()
	{
		if (gameObject.active)
		{
			_currentTile = null;
			// The object stays active after Hide, so Show keeps ignoring calls until Deactivate
			// runs.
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
		// Turns DisablePanel back on, undoing Hide's switch-off.
		DisablePanel.SetActive(true);
	}
}
