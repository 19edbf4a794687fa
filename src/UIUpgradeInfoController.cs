/*
 * Shows details of the selected upgrade node and buys it. Before selection, SetInfoButton closes
 * the turret info panel and un-tints the previous node. It then fills the title, description and
 * price, and shows either a Buy button enabled by funds or a Purchased label. A funds change
 * re-runs SetInfoButton. BuyCurrentUpgrade marks the node Sold, saves it and spends its price.
 */
using Valvalin;
using UnityEngine;
using UnityEngine.UI;

public class UIUpgradeInfoController : MonoBehaviour
{
    public Text Title;
    public Text Description;
    public Text Price;
    public Text Purchased;
    public Button BuyButton;

    private UITurretInfoController _turretInfo;

    private void Start()
    {
        // Requires an active object named "TurretInfo" with that component; otherwise GetComponent
        // is called on null.
        _turretInfo = GameObject.Find("TurretInfo").GetComponent<UITurretInfoController>();
        // Any funds change refreshes the Buy button's enabled state for the current node.
        ProgressManager.OnFundsChange += UpdateFunds;
    }

    private void UpdateFunds()
    {
        if (_currentUpgradeController != null)
        {
            SetInfoButton(_currentUpgradeController);
        }
    }

    private UIUpgradeButtonController _currentUpgradeController;

    public void SetInfoButton(UIUpgradeButtonController uiUpgradeButtonController)
    {
        gameObject.SetActive(true);

        // Only one info panel stays open: the turret panel is released first.
        if (_turretInfo != null)
        {
            _turretInfo.Release();
        }

        // Reselecting the same node keeps its selected tint.
        if (_currentUpgradeController != null && _currentUpgradeController != uiUpgradeButtonController)
        {
            _currentUpgradeController.SetReleased();
        }

        _currentUpgradeController = uiUpgradeButtonController;
        Title.text = _currentUpgradeController.Name;
        Description.text = _currentUpgradeController.Description;
        
        // A price of 0 shows "PRICE: -" instead of "$0".
        if (_currentUpgradeController.UpgradePrice != 0)
        {
            Price.text = "PRICE: $" + _currentUpgradeController.UpgradePrice;
        }
        else
        {
            Price.text = "PRICE: -";
        }

        if (_currentUpgradeController.State == UpgradeStates.Sold)
        {
            BuyButton.gameObject.SetActive(false);
            Purchased.gameObject.SetActive(true);
        }
        else
        {
            // A price equal to the funds is enough: 300 funds buy a 300 upgrade.
            BuyButton.interactable = ProgressManager.GetFunds() >= _currentUpgradeController.UpgradePrice;
            BuyButton.gameObject.SetActive(true);
            Purchased.gameObject.SetActive(false);
        }
    }

    public void BuyCurrentUpgrade()
    {
        // Requires a selected node, and marks it Sold and saved before spending its price.
        _currentUpgradeController.SetSoldAndSave();
        ProgressManager.SpentFunds(_currentUpgradeController.UpgradePrice);
        BuyButton.gameObject.SetActive(false);
        Purchased.gameObject.SetActive(true);
    }

    public void Release()
    {
        if (_currentUpgradeController != null)
        {
            _currentUpgradeController.SetReleased();
        }
        // Clearing the reference stops later funds changes from reopening the panel.
        _currentUpgradeController = null;
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        ProgressManager.OnFundsChange -= UpdateFunds;
    }
}
