using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Floating joystick: it appears where the touch starts, follows the finger when dragged past its
/// range, and passes shoot-button events on.
/// </summary>
[RequireComponent(typeof(EmptyGraphic))]
public sealed class MobileGamePad : MonoBehaviour, IPointerDownHandler, IEventSystemHandler, IPointerUpHandler
{
	public delegate void JoystickHandler();

	public delegate void JoystickMoveHandler(float degree);

	public RectTransform bg;

	public RectTransform fg;

	public ShootButton shootButton;

	public float maxControlDistance = 0.35f;

	private RectTransform rectTr;

	private Vector2 orgAnchoredPos;

	private PointerEventData currentPointer;

	private bool isActiveControl;

	private Vector2 touchOrigin;

	public event JoystickHandler OnJoystickDown;

	public event JoystickMoveHandler OnJoystickMove;

	public event JoystickHandler OnJoystickUp;

	public event JoystickHandler OnShootDown;

	public event JoystickHandler OnShootUp;

	private void Awake()
	{
		rectTr = GetComponent<RectTransform>();
		// Rest position the background goes back to on release, reset or pause.
		orgAnchoredPos = bg.anchoredPosition;
		shootButton.OnButtonDown += new Action(HandleShootDown);
		shootButton.OnButtonUp += new Action(HandleShootUp);
	}

	private void OnEnable()
	{
		ResetState();
	}

	private void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			// A held stick is released, so listeners hear OnJoystickUp as on a pointer up.
			bool held = currentPointer != null;
			ResetState();
			if (held && this.OnJoystickUp != null)
			{
				this.OnJoystickUp();
			}
		}
	}

	private void ResetState()
	{
		currentPointer = null;
		bg.anchoredPosition = orgAnchoredPos;
		fg.anchoredPosition = Vector2.zero;
	}

	private void Update()
	{
		UpdateJoystick();
	}

	private void HandleShootDown()
	{
		if (this.OnShootDown != null)
		{
			this.OnShootDown();
		}
	}

	private void HandleShootUp()
	{
		if (this.OnShootUp != null)
		{
			this.OnShootUp();
		}
	}

	void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
	{
		// Only the first pointer steers; later touches are ignored until it is released.
		if (currentPointer == null)
		{
			currentPointer = eventData;
			isActiveControl = false;
			touchOrigin = eventData.position;
			RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTr, touchOrigin, eventData.pressEventCamera, out Vector3 worldPoint);
			// The joystick base jumps under the finger.
			bg.position = worldPoint;
		}
	}

	void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
	{
		// Only the pointer that owns the stick can release it.
		if (currentPointer != null && currentPointer.pointerId == eventData.pointerId)
		{
			currentPointer = null;
			bg.anchoredPosition = orgAnchoredPos;
			fg.anchoredPosition = Vector2.zero;
			if (this.OnJoystickUp != null)
			{
				this.OnJoystickUp();
			}
		}
	}

	private void UpdateJoystick()
	{
		if (currentPointer == null)
		{
			return;
		}
		Vector2 position = currentPointer.position;
		Vector2 vector = position - touchOrigin;
		// Offset as a fraction of screen size so the dead zone works the same at any resolution.
		Vector2 a = new Vector2(vector.x / (float)Screen.width, vector.y / (float)Screen.height);
		// 5 % dead zone: OnJoystickDown fires only once the drag passes it, so a tap on its own
		// does not steer.
		if (!isActiveControl && a.magnitude > 0.05f)
		{
			isActiveControl = true;
			if (this.OnJoystickDown != null)
			{
				this.OnJoystickDown();
			}
		}
		float num = Mathf.Atan2(vector.y, vector.x) * 57.29578f;
		Vector3 position2 = ScreenToWorldPoint(position, currentPointer);
		// Range is a fraction of screen width; 0.35 × 1080 = 378 px.
		float num2 = maxControlDistance * (float)Screen.width;
		// NaN is guarded against here, though Atan2(0,0) is 0 rather than NaN.
		if (!float.IsNaN(num) && isActiveControl)
		{
			if (this.OnJoystickMove != null)
			{
				this.OnJoystickMove(num);
			}
			fg.position = position2;
			if (vector.magnitude >= num2)
			{
				// Past the range, the origin is pulled along to sit exactly num2 behind the
				// finger, so reversing direction responds at once.
				Vector2 vector2 = (touchOrigin - position).normalized;
				Vector2 vector3 = position + vector2 * num2;
				touchOrigin = vector3;
				bg.position = ScreenToWorldPoint(touchOrigin, currentPointer);
				fg.position = position2;
			}
		}
	}

	private Vector3 ScreenToWorldPoint(Vector2 screenPoint, PointerEventData eventData)
	{
		RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTr, screenPoint, eventData.pressEventCamera, out Vector3 worldPoint);
		return worldPoint;
	}
}
