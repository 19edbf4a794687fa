/*
 * Keeps an orthographic camera inside the level's anchor rectangle and nudges it vertically from
 * the "vert" input axis. Start picks a minimum zoom from the screen diagonal in inches and caps
 * the maximum zoom so the view fits the anchor bounds. Update eases the camera toward a target
 * position and clamps it to the edges. The public Set* methods toggle the flags that gate input,
 * and the static helpers reach the most recently awakened instance.
 */
using System;
using UnityEngine;

public class CameraController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; of the two static helpers, only StaticEnableInput checks it for null.
	/// </summary>
	private static CameraController StaticCamera;

	public float CameraSpeed = 0.1f, MinimumSizePhone = 3.75f, MinimumSizeTablet = 7.68f;
	public double DiagonalBorder = 6.5;
	public float MaximumSize = 10;
	public Canvas Canvas;
	public float OrthoZoomSpeed = 0.5f;
	public float Threshold = 0.015f;

	private Vector3 _dragOrigin, _newpos;
	private bool _isZooming = false;
	private int _prevTounchCount = 0;
	public bool _isDragging = false;
	public bool _isMenuPressed;
	private bool _isDronPlacing;
	private Vector2 _resultPosition;
	private Vector3 _currentPos, _delta;
	private float _aspect, _height, _width;
	private bool _outOfBorder;
	private bool _draggable = true;
	private float _minimumSize;
	private Camera _camera;
	private Vector3 _firstPos = Vector3.zero;

	private float _top { get { return GameProcessManager.TopAnchor.y; } }
	private float _bottom { get { return GameProcessManager.BottomAnchor.y; } }
	private float _left { get { return GameProcessManager.LeftAnchor.x; } }
	private float _right { get { return GameProcessManager.RightAnchor.x; } }

	private void Awake()
	{
		StaticCamera = this;
	}

	private void Start()
	{
		_camera = GetComponent<Camera>();
		_newpos = _camera.transform.position;
		_aspect = (float)Screen.width / Screen.height;
		_height = _camera.orthographicSize;
		_width = _aspect * _height;

		// Screen size in inches. For example, 1080x1920 at 440 dpi gives about 2.45x4.36, so the
		// diagonal is about 5.0. That is at or below a DiagonalBorder of 6.5, so the phone minimum
		// applies.
		var dx = Screen.width / Screen.dpi;
		var dy = Screen.height / Screen.dpi;
		var diagonal = Math.Sqrt(dx * dx + dy * dy);
		_minimumSize = diagonal <= DiagonalBorder ? MinimumSizePhone : MinimumSizeTablet;
		// RightAnchor и LeftAnchor
		var width = _right - _left;
		// TopAnchor и BottomAnchor
		var height = _top - _bottom;
		// максимальный размер зума
		var maximumZoom = Math.Min(height / 2, MaximumSize);
		// размер зума по ширине вьюпорта
		var sizeZoomWidth = Math.Min((float)Screen.height / Screen.width * width / 2, MaximumSize);

		// Orthographic size is half the view height, so half the anchor height caps the vertical
		// fit, and height/width times half the anchor width caps the horizontal fit; the smaller
		// cap wins. For example, with anchors 20 wide and 30 tall on a 1920x1080 screen,
		// 1080/1920*20/2 = 5.625 and 30/2 = 15, which is capped at 10, so MaximumSize becomes
		// 5.625.
		MaximumSize = Math.Min(sizeZoomWidth, maximumZoom);
	}

	private void Update()
	{
		if (_draggable && !_isDronPlacing)
		{
			if (Input.GetAxis("vert") < 0f)
			{
				_newpos.y -= CameraSpeed * Time.deltaTime;
			}
			if (Input.GetAxis("vert") > 0f)
			{
				_newpos.y += CameraSpeed * Time.deltaTime;
			}
			_prevTounchCount = Input.touchCount;
		}

		// A max step of 1.0 moves the camera at most one unit per frame toward _newpos.
		_camera.transform.position = Vector3.MoveTowards(_camera.transform.position, _newpos, 1.0f);

		var position = _camera.transform.position;
		_outOfBorder = false;
		// The half extents are recomputed from the current orthographicSize each frame, and the
		// width uses the aspect captured in Start.
		_height = _camera.orthographicSize;
		_width = _aspect * _height;
		// валидация положения камеры по краям сцены
		if (_camera.transform.position.x - _width < _left)
		{
			position.x = _left + _width;
			_outOfBorder = true;
		}
		if (_camera.transform.position.x + _width > _right)
		{
			position.x = _right - _width;
			_outOfBorder = true;
		}
		if (_camera.transform.position.y + _height > _top)
		{
			position.y = _top - _height;
			_outOfBorder = true;
		}
		if (_camera.transform.position.y - _height < _bottom)
		{
			position.y = _bottom + _height;
			_outOfBorder = true;
		}
		_camera.transform.position = position;
		// Snapping the target to the clamped position stops _newpos from drifting past the edge,
		// so reversed input moves the camera at once.
		if (_outOfBorder)
			_newpos = position;
	}

	public void SetDraggableOn()
	{
		_draggable = true;
		if (Input.touchCount > 0)
		{
			_dragOrigin = _camera.ScreenToViewportPoint(Input.GetTouch(0).position);
		}
	}

	public void OnPressed()
	{
		UIRootCloudController.JustHidden = false;
	}

	public void SetDraggableOff()
	{
		_draggable = false;
		_isZooming = false;
		_isDragging = false;
		if (Input.touchCount > 0)
		{
			_dragOrigin = _camera.ScreenToViewportPoint(Input.GetTouch(0).position);
		}
	}

	public void SetDronDragOn()
	{
		_isDronPlacing = true;
		if (Input.touchCount > 0)
		{
			_dragOrigin = _camera.ScreenToViewportPoint(Input.GetTouch(0).position);
		}
	}

	public void SetDronDragOff()
	{
		_isDronPlacing = false;
		if (Input.touchCount > 0)
		{
			_dragOrigin = _camera.ScreenToViewportPoint(Input.GetTouch(0).position);
		}
	}

	public void SetMenuPressedOn()
	{
		_isMenuPressed = true;
	}

	public void SetMenuPressedOff()
	{
		_isMenuPressed = false;
	}

	/// <summary>
	/// Turns the menu flag on and dragging off; EnableInput reverses both.
	/// </summary>
	public void DisableInput()
	{
		SetMenuPressedOn();
		SetDraggableOff();
	}

	public void EnableInput()
	{
		SetMenuPressedOff();
		SetDraggableOn();
	}

	public static void StaticDisableInput()
	{
		StaticCamera.SetMenuPressedOn();
		StaticCamera.SetDraggableOff();
	}

	public static void StaticEnableInput()
	{
		if (StaticCamera == null)
			return;
		StaticCamera.SetMenuPressedOff();
		StaticCamera.SetDraggableOn();
	}
}
