/*
 * Shows a level as a row of toggles: it clears them all, then turns on the first level of them,
 * capped at the row length.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMapTowerLevelsController : MonoBehaviour
{
	public Toggle[] Toggles;

	public void ApplyLevels(int level)
	{
		foreach (Toggle t in Toggles)
		{
			t.isOn = false;
		}

		if (level > Toggles.Length)
		{
			level = Toggles.Length;
		}

		// A zero or negative level leaves every toggle off.
		for (int i = 0; i < level; i++)
		{
			Toggles[i].isOn = true;
		}
	}
}
