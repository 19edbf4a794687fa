/*
 * Sets the preferred width to the screen aspect ratio times 1536, for example 2048 on a 4:3
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelsPanelController : MonoBehaviour
{
	private void Start()
	{
		GetComponent<LayoutElement>().preferredWidth = (int)((float)Screen.width / Screen.height * 1536);
	}
}
