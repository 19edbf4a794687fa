/*
 * Writes "$" plus the player's funds into this object's Text at Start and again on each
 * funds-change event, until the object is destroyed.
 */
using Valvalin;
using UnityEngine;
using UnityEngine.UI;

public class UIFundsController : MonoBehaviour
{
	private void Start()
	{
		UpdateFunds();
		ProgressManager.OnFundsChange += UpdateFunds;
	}

	private void UpdateFunds()
	{
		GetComponent<Text>().text = "$" + ProgressManager.GetFunds();
	}

	private void OnDestroy()
	{
		ProgressManager.OnFundsChange -= UpdateFunds;
	}
}
