/*
 * One node of an upgrade tree. Awake reads the node's saved state from ProgressManager, forces it
 * to Sold when SoldOnStart is set, and applies the matching look. It also subscribes to the
 * parent's OnUpgrade and finds the "UpgradeInfo" panel. Start then unlocks a root node, or a child
 * whose parent is Sold. This relies on every Awake having run first. On the first Update it draws
 * connector lines to its parent and root. SetSoldAndSave persists the purchase and raises
 * OnUpgrade, which makes unsold children Available.
 */
using Valvalin;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIUpgradeButtonController : MonoBehaviour
{
    private UIUpgradeInfoController _infoController;

    public GameObject LinePrefab;
    public String LineContainerName;
    public Image BgImage;
    public Image IconImage;
    public Sprite BoughtSprite;
    public Sprite NormalSprite;

    public Color NormalColor;
    public Color DisabledColor;
    public Color SelectedColor;
    public Color NormalTextColor;
    public Color DisabledTextColor;
    public Color SoldTextColor;

    public UIUpgradeButtonController ParentController;
    public RectTransform RootGameObject;
    public Text PriceLabel;

    [HideInInspector]
    public UpgradeStates State = UpgradeStates.Available;
    public String Name;
    [Multiline]
    public String Description;
    public int UpgradePrice;
    public String UpgradeType;
    public Boolean SoldOnStart;

    private void Awake()
    {
        State = ProgressManager.GetUpgrade(UpgradeType);
        // Forces the saved state to Sold, then re-reads it so State matches what ProgressManager
        // stores.
        if (SoldOnStart && State != UpgradeStates.Sold)
        {
            ProgressManager.SetUpgrade(UpgradeType, UpgradeStates.Sold);
            State = ProgressManager.GetUpgrade(UpgradeType);
        }

        // Each Set method also assigns State, so the field and the visuals stay in step.
        switch (State)
        {
            case UpgradeStates.Locked:
                SetLocked();
                break;
            case UpgradeStates.Available:
                SetAvailable();
                break;
            case UpgradeStates.Sold:
                SetSold(); 
                break;
        }

        if (ParentController != null)
        {
            // Buying the parent later calls OnParentSold, so this node unlocks without a reload.
            ParentController.OnUpgrade += OnParentSold;
        }

        // The panel is found by name and must be active. If it is missing, SetSelected only tints
        // the button.
        GameObject infoController = GameObject.Find("UpgradeInfo");
        if (infoController != null)
        {
            _infoController = infoController.GetComponent<UIUpgradeInfoController>();
        }
    }

    /// <summary>
    /// Builds a line from the root to this button using localPosition, unlike PlaceLine, which uses
    /// anchoredPosition. For example, this at (30,40) and the root at (0,0) gives lineVec (30,40),
    /// a width of 50 and a rotation of about 53°.
    /// </summary>
    private void PlaceRootLine()
    {
        _line = Instantiate(LinePrefab);

        // GameObject.Find returns null unless an active object has this name, and then SetParent
        // fails.
        GameObject containerGameObject = GameObject.Find(LineContainerName);
        _line.transform.SetParent(containerGameObject.transform);

        RectTransform lineRectTransform = _line.GetComponent<RectTransform>();
        RectTransform thisRectTransform = this.GetComponent<RectTransform>();
        Vector2 pos = thisRectTransform.localPosition;
        lineRectTransform.localPosition = pos;
        Vector2 parentPosition = RootGameObject.localPosition;
        Vector2 lineVec = pos - parentPosition;

        // Turns the prefab's right axis along the root-to-node vector. The line's extent from this
        // position therefore depends on the prefab's pivot.
        Quaternion quaternion = Quaternion.FromToRotation(Vector2.right, lineVec);
        lineRectTransform.rotation = quaternion;
        lineRectTransform.localScale = new Vector3(1, 1, 1);
        lineRectTransform.sizeDelta = new Vector2(lineVec.magnitude, lineRectTransform.sizeDelta.y);
    }

    /// <summary>
    /// Same construction as PlaceRootLine, but toward the parent's anchoredPosition.
    /// </summary>
    private void PlaceLine()
    {
        _line = Instantiate(LinePrefab);

        GameObject containerGameObject = GameObject.Find(LineContainerName);
        _line.transform.SetParent(containerGameObject.transform);

        RectTransform lineRectTransform = _line.GetComponent<RectTransform>();
        RectTransform thisRectTransform = this.GetComponent<RectTransform>();
        Vector2 aPosition = thisRectTransform.anchoredPosition;
        lineRectTransform.anchoredPosition = aPosition;
        Vector2 parentPosition = ParentController.GetComponent<RectTransform>().anchoredPosition;
        Vector2 lineVec = aPosition - parentPosition;

        Quaternion quaternion = Quaternion.FromToRotation(Vector2.right, lineVec);
        lineRectTransform.rotation = quaternion;
        lineRectTransform.localScale = new Vector3(1, 1, 1);
        lineRectTransform.sizeDelta = new Vector2(lineVec.magnitude, lineRectTransform.sizeDelta.y);
    }

    /// <summary>
    /// Sold nodes are left alone. Locked or Available nodes become Available.
    /// </summary>
    private void OnParentSold()
    {
        if (State != UpgradeStates.Sold)
        {
            SetAvailable();
        }
    }

    private void Start()
    {
        UpdateState();
    }

    private Boolean _linesAreSetted;

    private void Update()
    {
        // Runs only once. If both a parent and a root are set, two lines are created and _line
        // keeps the second.
        if (!_linesAreSetted)
        {
            _linesAreSetted = true;
            if (ParentController != null)
            {
                PlaceLine();
            }
            if (RootGameObject != null)
            {
                PlaceRootLine();
            }
        }
    }

    /// <summary>
    /// Nodes without a parent open at start unless Sold. Child nodes open only when the parent is
    /// already Sold. Otherwise the state from Awake, possibly Locked, stays.
    /// </summary>
    private void UpdateState()
    {
        if (ParentController != null)
        {
            if (State != UpgradeStates.Sold && ParentController.State == UpgradeStates.Sold)
            {
                SetAvailable();
            }
        }
        else if (State != UpgradeStates.Sold)
        {
            SetAvailable();
        }
    }

    public delegate void OnUpgradeHandler();

    public event OnUpgradeHandler OnUpgrade;

    /// <summary>
    /// The visuals update first, then the purchase is saved, then subscribers such as child nodes
    /// react.
    /// </summary>
    public void SetSoldAndSave()
    {
        SetSold();
        ProgressManager.SetUpgrade(UpgradeType, UpgradeStates.Sold);
        if (OnUpgrade != null)
        {
            OnUpgrade();
        }
    }

    private void SetSold()
    {
        State = UpgradeStates.Sold;

        // Sold buttons stay interactable; only SetLocked disables interaction.
        gameObject.GetComponent<Button>().interactable = true;

        BgImage.sprite = BoughtSprite;
        BgImage.color = NormalColor;
        IconImage.color = NormalColor;
        PriceLabel.color = SoldTextColor;
        PriceLabel.text = "SOLD";
    }

    private void SetAvailable()
    {
        State = UpgradeStates.Available;

        // With UpgradePrice 250 this reads "$250".
        PriceLabel.text = "$" + UpgradePrice;
        gameObject.GetComponent<Button>().interactable = true;

        BgImage.sprite = NormalSprite;
        BgImage.color = NormalColor;
        IconImage.color = NormalColor;
        PriceLabel.color = NormalTextColor;
        PriceLabel.gameObject.SetActive(true);
    }

    private GameObject _line;

    /// <summary>
    /// Only the tints change here; the background sprite keeps whatever it had.
    /// </summary>
    private void SetLocked()
    {
        State = UpgradeStates.Locked;

        PriceLabel.text = "$" + UpgradePrice;
        gameObject.GetComponent<Button>().interactable = false;

        BgImage.color = DisabledColor;
        IconImage.color = DisabledColor;
        PriceLabel.color = DisabledTextColor;
        PriceLabel.gameObject.SetActive(true);
    }

    /// <summary>
    /// In the editor it draws a yellow line to the parent while this node is selected.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        if (ParentController != null)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(gameObject.transform.position, ParentController.transform.position);
        }
    }

    private void OnDestroy()
    {
        OnUpgrade = null;
    }

    /// <summary>
    /// SetInfoButton releases the previously selected node, then this one takes the selected tint.
    /// </summary>
    public void SetSelected()
    {
        if (_infoController != null)
        {
            _infoController.SetInfoButton(this);
        }
        BgImage.color = SelectedColor;
        IconImage.color = SelectedColor;
    }

    /// <summary>
    /// Restores NormalColor regardless of State.
    /// </summary>
    public void SetReleased()
    {
        BgImage.color = NormalColor;
        IconImage.color = NormalColor;
    }
}
