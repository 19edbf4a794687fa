/*
 * Colours a toggle background with ActiveColor when on and NormalColor when off, once at Start and
 * again whenever ChangeState receives the new value.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMapToogleController : MonoBehaviour
{
	public Image BgImage;
	public Toggle Toggle;
	public Color NormalColor;
	public Color ActiveColor;

	private void Start()
	{
		if (Toggle.isOn)
		{
			BgImage.color = ActiveColor;
		}
		else
		{
			BgImage.color = NormalColor;
		}
	}

	public void ChangeState(bool value)
	{
		if (value)
		{
			BgImage.color = ActiveColor;
		}
		else
		{
			BgImage.color = NormalColor;
		}
	}
}
