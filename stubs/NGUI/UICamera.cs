// Stand-in for NGUI's UICamera (global namespace, plug-in not shipped): keeps the event state NGUI shares (current camera and touch, last hit, hovered and selected objects); its input handling only casts the pointer's ray, through each UICamera's camera in turn until one meets something, into lastHit (and the object it meets, or a 2D collider's there, into hoveredObject) on each frame, events come from callers.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	public enum EventType : int
	{
		World_3D,
		UI_3D,
		World_2D,
		UI_2D,
	}

	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 lastPos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public Camera pressedCam;
		public GameObject last;
		public GameObject current;
		public GameObject pressed;
		public GameObject dragged;
		public float pressTime = 0f;
		public float clickTime = 0f;
		public bool touchBegan = true;
		public bool pressStarted = false;
		public bool dragStarted = false;
		public int ignoreDelta = 0;

		/// Seconds since the press began.
		public float deltaTime { get { return Time.unscaledTime - pressTime; } }

		public bool isOverUI { get { return current != null && current != fallThrough; } }
	}

	public static List<UICamera> list = new List<UICamera>();

	public static UICamera current;
	public static Camera currentCamera;
	public static MouseOrTouch currentTouch;
	public static int currentTouchID = -100;
	public static RaycastHit lastHit;
	public static Vector3 lastWorldPosition = Vector3.zero;
	public static Vector2 lastEventPosition = Vector2.zero;
	public static GameObject fallThrough;
	public static GameObject hoveredObject;
	public static bool isDragging = false;

	static GameObject mSelected;

	public EventType eventType = EventType.UI_3D;
	public bool eventsGoToColliders = false;
	public bool useMouse = true;
	public bool useTouch = true;
	public bool useKeyboard = true;
	public bool useController = true;

	Camera mCam;

	public Camera cachedCamera
	{
		get
		{
			if (mCam == null) mCam = GetComponent<Camera>();
			return mCam;
		}
	}

	/// Camera of the first UICamera, as NGUI reports it.
	public static Camera mainCamera
	{
		get
		{
			UICamera first = list.Count > 0 ? list[0] : null;
			return first != null ? first.cachedCamera : null;
		}
	}

	public static int touchCount { get { return currentTouch != null && currentTouch.pressed != null ? 1 : 0; } }

	public static bool isOverUI { get { return hoveredObject != null && hoveredObject != fallThrough; } }

	/// Selecting an object sends OnSelect(false) to the one before and OnSelect(true) to it.
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject before = mSelected;
			mSelected = value;
			if (before != null) Notify(before, "OnSelect", false);
			if (value != null) Notify(value, "OnSelect", true);
		}
	}

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	protected virtual void Awake()
	{
		mCam = GetComponent<Camera>();
	}

	protected virtual void OnEnable()
	{
		if (!list.Contains(this)) list.Add(this);
		list.Sort(CompareFunc);
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}

	/// NGUI's input handling: on each frame (as NGUI does, so a part that shows or hides under a still pointer is met or left)
	/// each camera carrying a UICamera, in their order, casts a ray through the pointer until one meets something; lastHit is
	/// what it hits, over the camera's depth of view (empty when none hits), and hoveredObject the object under the pointer:
	/// that collider's, else (as NGUI's 2D event types find them) a 2D collider's there.
	void Update()
	{
		if (list[0] != this) return;
		foreach (UICamera camera in list)
			if (Cast(camera.cachedCamera)) return;
	}

	static bool Cast(Camera cam)
	{
		// Of the colliders the ray meets, NGUI's UI camera takes the topmost by raycast depth (Depth), the nearest of equals.
		lastHit = new RaycastHit();
		foreach (RaycastHit hit in Physics.RaycastAll(cam.ScreenPointToRay(Input.mousePosition), cam.farClipPlane - cam.nearClipPlane))
			if (Visible(hit.collider.gameObject) && (lastHit.collider == null || Depth(hit.collider.gameObject) > Depth(lastHit.collider.gameObject))) lastHit = hit;
		Collider2D flat = null;
		if (lastHit.collider == null)
			foreach (Collider2D c in Physics2D.OverlapPointAll(cam.ScreenToWorldPoint(Input.mousePosition)))
				if (Visible(c.gameObject) && (flat == null || Depth(c.gameObject) > Depth(flat.gameObject))) flat = c;
		hoveredObject = lastHit.collider != null ? lastHit.collider.gameObject : flat != null ? flat.gameObject : null;
		return hoveredObject != null;
	}

	/// As NGUI's raycast, a collider whose widget is not visible (faded out, disabled) is passed over; one with no widget of
	/// its own, when the nearest rect above it is faded out.
	static bool Visible(GameObject go)
	{
		UIWidget own = go.GetComponent<UIWidget>();
		if (own != null) return own.isVisible;
		UIRect rect = go.GetComponentInParent<UIRect>();
		return rect == null || rect.finalAlpha >= 0.001f;
	}

	/// The order NGUI's 2D event types take overlapping colliders in, topmost first: the panel's depth, then the widget's on
	/// the collider's object (as NGUI's raycast depth), else the lowest of the widgets' under it (behind all, with none).
	static long Depth(GameObject go)
	{
		UIPanel panel = go.GetComponentInParent<UIPanel>();
		UIWidget own = go.GetComponent<UIWidget>();
		UIWidget[] under = go.GetComponentsInChildren<UIWidget>();
		int widget = own != null ? own.depth : under.Length > 0 ? under.Min(w => w.depth) : int.MinValue;
		return (long)(panel != null ? panel.depth : 0) * 100000L + widget;
	}

	static int CompareFunc(UICamera a, UICamera b)
	{
		float da = a.cachedCamera != null ? a.cachedCamera.depth : 0f;
		float db = b.cachedCamera != null ? b.cachedCamera.depth : 0f;
		if (da < db) return 1;
		if (da > db) return -1;
		return 0;
	}
}
