// Stand-in for the UI toolkit's UICamera (NGUI 2.x API), not the toolkit: the host sets what the last
// touch hit and where it is, before it sends OnPress / OnDrag to a widget.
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
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	public static Camera currentCamera;
	public static TouchInfo currentTouch = new TouchInfo();
	public static RaycastHit lastHit;
}
