/*
 * Floating virtual joystick that also passes on shoot-button events. A pointer down on this
 * invisible area claims the stick and moves the background under the touch. Update then follows
 * that pointer, raises OnJoystickDown once the drag passes 5% of the screen, and after that
 * reports the drag angle through OnJoystickMove while the knob follows the finger. Lifting the
 * same pointer, or pausing the app, resets the pad and raises OnJoystickUp. Only one pointer
 * controls the stick at a time.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(EmptyGraphic))]
public sealed class MobileGamePad : MonoBehaviour, IPointerDownHandler, IEventSystemHandler, IPointerUpHandler
{
	public delegate void JoystickHandler();

	public delegate void JoystickMoveHandler(float degree);

	public RectTransform bg;

	public RectTransform fg;

	public ShootButton shootButton;

	/// <summary>
	/// Fraction of screen width the finger may stray from the origin before the origin is dragged
	/// along: 0.35 on a 1000-pixel-wide screen is 350 px.
	/// </summary>
	public float maxControlDistance = 0.35f;

	private RectTransform rectTr;

	/// <summary>
	/// Resting background position, restored on reset and release.
	/// </summary>
	private Vector2 orgAnchoredPos;

	/// <summary>
	/// Pointer that holds the stick, or null when the stick is free; Update reads its position
	/// every frame while it is held.
	/// </summary>
	private PointerEventData currentPointer;

	/// <summary>
	/// False until the drag first passes the dead zone; OnJoystickDown, move events and knob
	/// movement wait on it.
	/// </summary>
	private bool isActiveControl;

	/// <summary>
	/// Screen-space point the drag is measured from. It starts at the touch and can be pulled along
	/// behind the finger.
	/// </summary>
	private Vector2 touchOrigin;

	public event JoystickHandler OnJoystickDown;

	public event JoystickMoveHandler OnJoystickMove;

	public event JoystickHandler OnJoystickUp;

	public event JoystickHandler OnShootDown;

	public event JoystickHandler OnShootUp;

	private void Awake()
	{
		rectTr = GetComponent<RectTransform>();
		orgAnchoredPos = bg.anchoredPosition;
		shootButton.OnButtonDown += HandleShootDown;
		shootButton.OnButtonUp += HandleShootUp;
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
			if (held)
			{
				OnJoystickUp?.Invoke();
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
		OnShootDown?.Invoke();
	}

	private void HandleShootUp()
	{
		OnShootUp?.Invoke();
	}

	void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
	{
		// A second finger is ignored while one already holds the stick.
		if (currentPointer == null)
		{
			currentPointer = eventData;
			isActiveControl = false;
			touchOrigin = eventData.position;
			// The background jumps under the finger, but the stick stays inactive until the drag
			// passes the dead zone.
			RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTr, touchOrigin, eventData.pressEventCamera, out Vector3 worldPoint);
			bg.position = worldPoint;
		}
	}

	void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
	{
		// Only the owning pointer can release the stick; other fingers lifting are ignored.
		if (currentPointer != null && currentPointer.pointerId == eventData.pointerId)
		{
			currentPointer = null;
			bg.anchoredPosition = orgAnchoredPos;
			fg.anchoredPosition = Vector2.zero;
			OnJoystickUp?.Invoke();
		}
	}

	private void UpdateJoystick()
	{
		if (currentPointer == null)
		{
			return;
		}
		Vector2 position = currentPointer.position;
		Vector2 offset = position - touchOrigin;
		// Offset per axis as a fraction of screen size: 30 px right on a 1920×1080 screen is about
		// 0.016, which is under the 0.05 dead zone.
		Vector2 screenOffset = new Vector2(offset.x / Screen.width, offset.y / Screen.height);
		if (!isActiveControl && screenOffset.magnitude > 0.05f)
		{
			isActiveControl = true;
			OnJoystickDown?.Invoke();
		}
		// Degrees counterclockwise from screen right, from -180 to 180: a drag straight up gives
		// 90.
		float degree = Mathf.Atan2(offset.y, offset.x) * Mathf.Rad2Deg;
		Vector3 worldPosition = ScreenToWorldPoint(position, currentPointer);
		// The limit is in pixels and scales with screen width only. It is compared with the raw
		// pixel offset.
		float maxDistance = maxControlDistance * Screen.width;
		// Short taps that never pass the dead zone send no move events and leave the knob centred.
		if (!float.IsNaN(degree) && isActiveControl)
		{
			OnJoystickMove?.Invoke(degree);
			fg.position = worldPosition;
			if (offset.magnitude >= maxDistance)
			{
				// Past the range, the origin is pulled along to sit exactly maxDistance behind the
				// finger, so reversing direction responds at once.
				touchOrigin = position + (touchOrigin - position).normalized * maxDistance;
				// Example: with maxDistance 350 and the finger 400 px right of the origin, the
				// origin and background move 50 px to the right.
				bg.position = ScreenToWorldPoint(touchOrigin, currentPointer);
				fg.position = worldPosition;
			}
		}
	}

	private Vector3 ScreenToWorldPoint(Vector2 screenPoint, PointerEventData eventData)
	{
		// Projects onto this rect's plane using the camera that saw the press.
		RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTr, screenPoint, eventData.pressEventCamera, out Vector3 worldPoint);
		return worldPoint;
	}
}
