/*
 * Abstract base for in-game popup panels that sell or upgrade an object. Subclasses supply
 * settings reading, upgrade, sell, show and hide, and react to money changes and to the current
 * object being destroyed; the animator and colour blocks are left for them to fill.
 */
using Valvalin;
using UnityEngine;
using UnityEngine.UI;

public abstract class UICloudController : MonoBehaviour
{
	public GameObject DisablePanel;
	public Sprite[] LevelsImages;
	public Sprite MaxLevelImage;
	public Text LevelText;
	public Text TitleText;
	public Button SellButton;
	public Button UpgradeButton;
	public Text SellButtonText;
	public Text UpgradeButtonText;
	protected Animator _animator;
	protected ColorBlock _initialColors;
	protected ColorBlock _maxColors;

	/// <summary>
	/// Activate only turns DisablePanel on, while Deactivate turns off the whole object, so the two
	/// do not undo each other.
	/// </summary>
	public void Activate()
	{
		DisablePanel.SetActive(true);
	}

	public void Deactivate()
	{
		gameObject.SetActive(false);
	}

	public abstract void ReadObjectSettings();
	public abstract void Upgrade();
	public abstract void Sell();
	public abstract void Show();
	public abstract void Hide();

	public abstract void OnDestroy();

	public abstract void OnMoneyChange();
	public abstract void OnCurrentObjectDestroy();
}
