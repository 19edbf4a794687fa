/*
 * End-of-level screen that plays a star animation and shows the reward breakdown. The total always
 * includes the completion reward, and two or three stars add the health bonuses.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEndGameScreenController : MonoBehaviour
{
	private Animator _animator;

	public Text CompleteLevelText;
	public Text HalfHealthText;
	public Text FullHealthText;
	public Text TotalText;

	public Button OkButton;

	private void Awake()
	{
		_animator = GetComponent<Animator>();
	}

	public void Show(int stars)
	{
		gameObject.SetActive(true);
		_animator.SetInteger("Stars", stars);
		_animator.SetTrigger("Show");

		int total = 0;
		int totalHalthAndFull = 0;
		total += GameProcessManager.LevelCompleteReward;
		CompleteLevelText.text = GameProcessManager.LevelCompleteReward.ToString();

		// The bonuses are cumulative. For example, 3 stars gives completion plus half plus full, 2
		// stars gives completion plus half, and 1 star gives completion only.
		if (stars >= 2)
		{
			total += GameProcessManager.LevelHalfHealthReward;
			totalHalthAndFull += GameProcessManager.LevelHalfHealthReward;
		}

		if (stars >= 3)
		{
			total += GameProcessManager.LevelFullHealthReward;
			totalHalthAndFull += GameProcessManager.LevelFullHealthReward;
		}

		// FullHealthText shows the sum of both health bonuses, which is 0 for one star.
		FullHealthText.text = totalHalthAndFull.ToString();
		TotalText.text = "+$" + total;
	}
}
