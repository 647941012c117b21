// Stand-in for the UI toolkit's UICamera (NGUI 2.x API), not the toolkit: nothing is drawn, so the host
// names the widget that a touch lands on (Press), moves the touch (Drag) and lifts it (Release); the
// widget gets OnPress, OnDrag and OnClick as the toolkit sends them.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ClickNotification
	{
		None,
		Always,
		BasedOnDelta
	}

	public class TouchInfo
	{
		public Vector3 pos;
		public Vector2 totalDelta;
		public GameObject pressed;
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	/// <summary>How far a touch may move and still count as a click, where the widget asks.</summary>
	public const float touchClickThreshold = 40;

	public static Camera currentCamera;
	public static TouchInfo currentTouch = new TouchInfo();
	public static RaycastHit lastHit;

	/// <summary>A touch goes down on a widget at a screen position; the UI camera is orthographic.</summary>
	public static void Press(GameObject widget, Vector3 pos)
	{
		currentCamera = FindObjectOfType<UICamera>().GetComponent<Camera>();
		currentTouch = new TouchInfo();
		currentTouch.pos = pos;
		currentTouch.pressed = widget;
		Ray ray = currentCamera.ScreenPointToRay(pos);
		float distance;
		new Plane(-currentCamera.transform.forward, widget.transform.position).Raycast(ray, out distance);
		lastHit = new RaycastHit { point = ray.GetPoint(distance) };
		widget.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>A touch that lands on the widget where it stands and lifts at once.</summary>
	public static void Click(GameObject widget)
	{
		Vector3 at = widget.transform.position;
		Press(widget, new Vector3(at.x, at.y, 0));
		Release();
	}

	public static void Drag(Vector3 pos)
	{
		Vector2 delta = new Vector2(pos.x - currentTouch.pos.x, pos.y - currentTouch.pos.y);
		currentTouch.pos = pos;
		currentTouch.totalDelta = new Vector2(currentTouch.totalDelta.x + delta.x, currentTouch.totalDelta.y + delta.y);
		currentTouch.pressed.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>The touch lifts: OnPress(false), then OnClick unless the widget asked for none or it was dragged.</summary>
	public static void Release()
	{
		GameObject widget = currentTouch.pressed;
		currentTouch.pressed = null;
		widget.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		ClickNotification notification = currentTouch.clickNotification;
		if (notification == ClickNotification.Always || (notification == ClickNotification.BasedOnDelta && currentTouch.totalDelta.magnitude < touchClickThreshold))
		{
			widget.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
