/*
 * Publishes the scene-assigned UI references through static fields in Awake, so other code can use
 * the static helpers without holding a reference. It also refreshes the money and life text from
 * GameProcessManager every frame. The helpers move or toggle the tile selectors and spawn pooled
 * money tags, and they rely on Awake having run first.
 */
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public class GameUIController : MonoBehaviour
{
	public UIRootCloudController rootCloud;
	public GameObject killTileSelector;
	public LockedTileSelectorController lockedTileSelector;
	public Transform moneyTag;
	public Text moneyText;
	public Text lifeText;

	public static UIRootCloudController RootCloud;
	public static GameObject KillTileSelector;
	public static LockedTileSelectorController LockedTileSelector;
	public static Transform MoneyTag;


	private void Awake()
	{
		RootCloud = rootCloud;
		KillTileSelector = killTileSelector;
		LockedTileSelector = lockedTileSelector;
		MoneyTag = moneyTag;
	}

	private void Update()
	{
		moneyText.text = GameProcessManager.Money.ToString();
		lifeText.text = GameProcessManager.Lifes.ToString();
	}

	public static void ShowKillTileSelector(TileController tileController)
	{
		KillTileSelector.transform.position = tileController.transform.position;
		KillTileSelector.SetActive(true);
	}

	public static void HideKillTileSelector()
	{
		KillTileSelector.SetActive(false);
	}

	public static void ShowLockedSelector(TileController tileController)
	{
		LockedTileSelector.Activate(tileController.transform.position);
	}

	public static void ShowMoneyTag(Vector3 position, int reward)
	{
		// Tags come from the "MoneyTags" pool and show the reward through MoneyTagController.
		var instance = PoolManager.Pools["MoneyTags"].Spawn(MoneyTag, position, Quaternion.identity);
		instance.GetComponent<MoneyTagController>().Show(reward);
	}
}
