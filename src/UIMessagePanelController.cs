/*
 * Drives an animated message panel. Awake keeps the label's scene text as DefaultText, overwriting
 * any value set in the inspector. Show falls back to that text, activates the panel and raises an
 * optional back mask. Hide only starts the exit animation, and Deactivate switches the object off
 * separately.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;

public class UIMessagePanelController : MonoBehaviour
{
	private Animator _animator;
	public UIBackMaskController BackMask;
	public Text LabelText;
	public String DefaultText = String.Empty;

	private void Awake()
	{
		_animator = GetComponent<Animator>();
		DefaultText = LabelText.text;
	}

	public void Show(String text)
	{
		// Null or empty input shows the label text captured in Awake.
		if (String.IsNullOrEmpty(text))
		{
			text = DefaultText;
		}
		LabelText.text = text;
		gameObject.SetActive(true);
		_animator.SetTrigger("Show");
		if (BackMask != null)
		{
			BackMask.Show();
		}
	}

	public void Hide()
	{
		_animator.SetTrigger("Hide");
		if (BackMask != null)
		{
			BackMask.Hide();
		}
	}

	public void Deactivate()
	{
		gameObject.SetActive(false);
	}
}
