/*
 * Pages a horizontal scroll view between level panels. ScrollLeft and ScrollRight step a clamped
 * page index and turn on that page's toggle, and Update eases the scroll toward that page.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelScrollController : MonoBehaviour
{
	public UILevelsPanelController[] Panels;
	public Toggle[] Toggles;
	private ScrollRect _scroll;
	private int _currentPosition;
	private float _delta;

	private void Start()
	{
		_scroll = GetComponent<ScrollRect>();
		// _delta is the normalized width of one page. With 3 panels it is 0.5, so the pages sit at
		// 0, 0.5 and 1; this needs at least two panels.
		_delta = 1f / (Panels.Length - 1);
		_scroll.horizontalNormalizedPosition = _currentPosition * _delta;
	}

	private void Update()
	{
		// Moves 7.5% of the remaining distance each frame.
		_scroll.horizontalNormalizedPosition = Mathf.Lerp(_scroll.horizontalNormalizedPosition, _currentPosition * _delta, 0.075f);
	}

	public void ScrollLeft()
	{
		_currentPosition = Mathf.Max(0, _currentPosition - 1);
		Toggles[_currentPosition].isOn = true;
	}

	public void ScrollRight()
	{
		_currentPosition = Mathf.Min(Panels.Length - 1, _currentPosition + 1);
		Toggles[_currentPosition].isOn = true;
	}
}
