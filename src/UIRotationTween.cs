/*
 * Spins a RectTransform about its z axis at Speed degrees per second. Each frame it resets x and y
 * to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRotationTween : MonoBehaviour
{
	private RectTransform _rectTransform;

	public float Speed = 1;

	private void Awake()
	{
		_rectTransform = GetComponent<RectTransform>();
	}

	private void Update()
	{
		_rectTransform.eulerAngles = new Vector3(0, 0, _rectTransform.rotation.eulerAngles.z + Speed * Time.deltaTime);
	}
}
