/*
 * Drives one level button on the map. Awake shows as many star images as the saved score and tints
 * them by count. On each enable, a closed level opens if it has no parent, the parent is
 * completed, or OpenedOnStart is set, and then the animation for the current state plays.
 * Selecting the button hands it to the description panel, which reads its title, text, image and
 * per-tower caps.
 */
using Valvalin;
using UnityEngine;
using UnityEngine.UI;

public class UILevelButtonController : MonoBehaviour
{
	private bool _justOpened;
	private Button _button;
	private UILevelDescriptionController _levelDescription;

	public Image ImageObject;
	public Text TitleObject;
	public string LevelName;
	public Image[] Stars;
	public HorizontalLayoutGroup StarsLayout;
	public Color OneStarColor;
	public Color TwoStarsColor;
	public Color ThreeStarsColor;
	public UILevelButtonController ParentLevel;

	private Animator _animator;

	public string LevelTitle;
	[Multiline]
	public string Description;
	public Sprite LevelImage;
	public bool OpenedOnStart;
	public int MgLevel = 3;
	public int CannonLevel = 3;
	public int SniperLevel = 3;
	public int FreezeLevel = 3;

	/// <summary>
	/// The state is not held here: every get and set goes through ProgressManager, keyed by
	/// LevelName.
	/// </summary>
	public LevelStates State
	{
		get
		{
			return ProgressManager.GetLevelState(LevelName);
		}
		set
		{
			ProgressManager.SetLevelState(LevelName, value);
		}
	}

	private void Awake()
	{
		_animator = GetComponent<Animator>();
		_button = GetComponent<Button>();
		// Found by this exact object name. If no object has that name, Find returns null and
		// GetComponent throws.
		_levelDescription = GameObject.Find("LevelDecriptionPanel").GetComponent<UILevelDescriptionController>();

		int layoutCount = ProgressManager.GetLevelScore(LevelName);

		foreach (var s in Stars)
		{
			s.gameObject.SetActive(false);
		}

		// The saved score must not exceed Stars.Length, or the indexing throws.
		for (int i = 0; i < layoutCount; i++)
		{
			Stars[i].gameObject.SetActive(true);
		}

		Color newColor = Color.white;

		// Scores 1 to 3 pick their colour, and any other score leaves the stars white.
		switch (layoutCount)
		{
			case 1: newColor = OneStarColor; break;
			case 2: newColor = TwoStarsColor; break;
			case 3: newColor = ThreeStarsColor; break;
			default: break;
		}

		foreach (var child in Stars)
		{
			child.color = newColor;
		}
	}

	private void Start()
	{

	}

	private void OnEnable()
	{
		// The button is re-enabled on every enable because the Closed branch below turns it off.
		_button.interactable = true;

		if (State == LevelStates.Closed)
		{
			if (ParentLevel == null || ParentLevel.State == LevelStates.Completed || OpenedOnStart)
			{
				State = LevelStates.Opened;
				// _justOpened stays true until SetOpened clears it. Until then, each enable
				// replays Opening and skips the Opened trigger.
				_justOpened = true;
			}
		}

		if (_justOpened)
		{
			_animator.SetTrigger("Opening");
		}

		switch (State)
		{
			case LevelStates.Closed:
				_animator.SetTrigger("Closed");
				_button.interactable = false;
				break;
			case LevelStates.Opened:
				if (!_justOpened)
				{
					_animator.SetTrigger("Opened");
				}
				break;
			case LevelStates.Completed:
				_animator.SetTrigger("Completed");
				break;
		}
	}

	public void SelectLevel()
	{
		_levelDescription.ShowPanelWithLevel(this);
	}

	public void SetOpened()
	{
		_justOpened = false;
	}

	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		if (ParentLevel != null)
		{
			Gizmos.DrawLine(transform.position, ParentLevel.transform.position);
		}
	}
}
